/*
 * Cuts one PVP message frame per call out of the receive buffer, builds the matching message from
 * MsgConsDic, decodes it and queues it on the PVP game client's msgQueue. A frame is a 2-byte size
 * that counts the whole frame including itself, then a 2-byte message type, then the body. The
 * return value tells the caller whether a frame was consumed. It is false when fewer than two
 * bytes remain or the frame is still incomplete, and true otherwise.
 */
using UnityEngine;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    public class PvpMsgMap : MsgMap
    {
        protected override bool deCodeMsg(NetReadBuffer readBuffer)
        {
            if (readBuffer.remaining() > 1)
            {
                int pos = readBuffer.getPostion();
                // Example: size 10 covers the 2-byte size, the 2-byte type and a 6-byte body, so 8
                // more bytes must already be buffered.
                ushort size = readBuffer.GetUShort();
                // A size under 4 cannot hold its own header. Such a frame returns true with only
                // the two size bytes consumed.
                if (size >= 4 && size <= 65535)
                {
                    if (size - 2 <= readBuffer.remaining())
                    {
                        ushort msgType = readBuffer.GetUShort();
                        CTrace.Singleton.debug("Receive Message. Message Type = {0},{1}, size : {2}", msgType, ((GameMsgType)msgType).ToString(), size);
                        // 获取将构建的消息的构建器
                        if (MsgConsDic.ContainsKey(msgType))
                        {
                            // Each branch below ends with the read position at pos + size, so an
                            // unknown or badly decoded message skips exactly its own frame.
                            GameMsgBase msg = MsgConsDic[msgType]();

                            msg.SetSize(size);

                            // 消息解包工作，还原成正常的属性描述
                            if (msg.decodeMessage(readBuffer))
                            {
                                // 解包要保证字节对齐,如果不对齐,那么就是出错了
                                if ((readBuffer.getPostion() - pos) != size)
                                {
                                    CTrace.Singleton.error(
                                        "handleXQMsg position error, pos = {0}, read pos = {1}, size = {2}, id = {3}",
                                        readBuffer.getPostion().ToString(), pos.ToString(), size.ToString(), msgType.ToString());
                                    // 迫不得已的解决方法
                                    readBuffer.setMaxDataPostion(pos + size);
                                    // The frame is dropped rather than queued when decoding read a
                                    // different number of bytes than size.
                                    readBuffer.setPostion(pos + size);
                                }
                                else
                                {
                                    //添加消息队列
                                    CSingleton<global::Network.Core.Network.CPVPGameClient>.Singleton.msgQueue.Enqueue(msg);
                                }
                            }
                            else
                            {
                                CTrace.Singleton.error("Decode message failed, Message Type = {0}, size = {1}", msgType, size);
                                readBuffer.setPostion(pos + size);
                            }
                        }
                        else
                        {
                            // 非法消息类型
                            readBuffer.setPostion(pos + size);
                            CTrace.Singleton.error("Parse message type failed, Message Type = {0}", msgType);
                        }
                        return true;
                    }
                    else
                    {
                        // 没收完整的包 回退协议位置 等待下次处理
                        readBuffer.setPostion(pos);
                    }
                }
                else
                {
                    // 协议头损坏
                    return true;
                }
            }

            return false;
        }   
    }
}
