/*
 * Splits bytes from a NetReadBuffer into messages, where each frame is a ushort size, a ushort id
 * and a body, and the size counts all three. HandleMsg calls deCodeMsg until a call returns false
 * or leaves the position unmoved, and each call reads at most one frame. The id picks a factory,
 * and the Xlua table is used ahead of the plain one when both hold the id. A body that decodes to
 * exactly size bytes is enqueued on the game client's message queue.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using JallaRa.Network.Utility;
using JallaRa;
 
namespace JallaRa.Network
{
    public class MsgMap
    {
        public delegate GameMsgBase MsgConstruct();
        public delegate XLuaGameMsg MsgConstructXlua();

        protected Dictionary<UInt16, MsgConstruct> MsgConsDic = new Dictionary<UInt16, MsgConstruct>();
        Dictionary<UInt16, MsgConstructXlua> MsgConsDicXlua = new Dictionary<UInt16, MsgConstructXlua>();

        public void AddMsgConstructer(GameMsgType msgType, MsgConstruct constructer)
        {
            UInt16 msgIndex = (UInt16)msgType;
            MsgConsDic[msgIndex] = constructer;
        }

        public void AddMsgContructerById(UInt16 msgId, MsgConstructXlua constructer)
        {
            MsgConsDicXlua[msgId] = constructer;
        }

        public void HandleMsg(NetReadBuffer readBuffer)
        {
            while (true)
            {
                // The saved position lets the loop spot a true result that consumed nothing, which
                // would otherwise repeat forever.
                int pos = readBuffer.getPostion();

                if (deCodeMsg(readBuffer))
                {
                    if (readBuffer.getPostion() != pos)
                    {
                        continue;
                    }
                    else
                    {
                        CSingleton<CTrace>.Singleton.error("DecodeMsg failed. doDecode() can't return true when buffer is not consumed");
                    }
                }

                break;
            }
        }

        protected virtual bool deCodeMsg(NetReadBuffer readBuffer)
        {
            // Two bytes are needed to read the size; with one or none left the method returns
            // false and HandleMsg stops.
            if (readBuffer.remaining() > 1)
            {
                int pos = readBuffer.getPostion();
                int size = readBuffer.GetUShort();

                //单个消息大小不能小于协议头（size+type）
                if (size < 4 || size > UInt16.MaxValue)
                {
                    // Only the two size bytes are consumed here, and true is returned, so the next
                    // call reads from the byte after them.
                    return true;
                }

                //length 表示data的长度
                if (size - 2 > readBuffer.remaining())
                {
                    // After the size is read, size - 2 bytes must remain: with size 10 and 5 bytes
                    // left, the position goes back to pos and the loop stops, so the whole frame
                    // is read again once more data arrives.
                    readBuffer.setPostion(pos);
                    return false;
                }

                else
                {
                    UInt16 msgId = readBuffer.GetUShort();

					CSingleton<CTrace>.Singleton.debug("Receive Message. Message Type = {0},{1}, size : {2}", msgId, ((GameMsgType)msgId).ToString(), size);

                    bool constructFound = MsgConsDicXlua.ContainsKey(msgId);

                    if (MsgConsDic.ContainsKey(msgId) || constructFound)
                    {
                        XLuaGameMsgBase msg = null;

                        if (constructFound) {
                            msg = MsgConsDicXlua[msgId]();
                        } else {
                            msg = MsgConsDic[msgId]();
                        }

                        msg.SetSize(size);

                        if (true == msg.decodeMessage(readBuffer))
                        {
                            // The body must end exactly size bytes after pos. If it stops short or
                            // runs over, the message is logged and dropped, and both the position
                            // and the max data position are set to the frame end.
                            if (readBuffer.getPostion() - pos != size)
                            {
                                CSingleton<CTrace>.Singleton.error("handleXQMsg position error, pos = {0}, read pos = {1}, size = {2}, id = {3}", 
                                    readBuffer.getPostion().ToString(), pos.ToString(), size.ToString(), msgId.ToString());
                                readBuffer.setMaxDataPostion(pos + size);
                                readBuffer.setPostion(pos + size);
                            }
                            else
                            {
                                CSingleton<CGameClient>.Singleton.msgQueue.Enqueue(msg);
                            }
                        }
                        else
                        {
                            // 消息类型正确，但是消息体解析错误
                            // 需要调试程序，解决问题
                            UnityEngine.Debug.LogError("Decode message failed, Message msgId" + msgId.ToString()  + "===>" + size.ToString() );
                            // Moving to the frame end keeps the next frame aligned even though
                            // this body was not read fully.
                            readBuffer.setPostion(pos + size);
                        }
                    }
                    else
                    {
                        // 正确跳过这个消息
                        readBuffer.setPostion(pos + size);

                        UnityEngine.Debug.LogError("Parse message type failed, Message Type" + msgId.ToString());
                    }

                }

                // Returns true even when a body fails to decode. In that case the position is
                // moved to the frame end.
                return true;
            }

            return false;
        }
    }
}
