/*
 * Posts log and statistic messages to a web server one at a time, in the order they were added.
 * Add queues a payload and starts sending if nothing is in flight. Each response callback sends
 * the next payload, or clears sendIng when the queue is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class WebQueue : JallaRa.Network.Utility.CSingleton<WebQueue>
{
    private class Payload
    {
        public string url;
        public Hashtable hashtable;
    }

    public enum SendType
    {
        Log,
        Statistic,
    }

    private const int maxQueue = 256;
    private Queue<Payload> queue = new Queue<Payload>();

    string logUrl = "/debug/log";
    string statisticUrl = "/SaveStatistic";

    SendType sendType = new SendType();

    bool sendIng = false;

    public void Add(string str, SendType sendType)
    {
        this.sendType = sendType;
        // Adds are accepted while 256 or fewer entries wait, so the queue can reach 257. Later
        // ones are dropped.
        if (queue.Count > maxQueue)
        {
            Debug.Log("too manay net message !!!");
            return;
        }

        Payload payload = new Payload();
        Hashtable hashtable = new Hashtable();
        // The send type picks both the form key and the path, which Send appends to the log server
        // address.
        switch(sendType)
        {
            case SendType.Log:
                hashtable.Add("log", str);
                payload.url = logUrl;
                break;
            case SendType.Statistic:
                hashtable.Add("id", str);
                payload.url = statisticUrl;
                break;
        }
        payload.hashtable = hashtable;
        queue.Enqueue(payload);
        // sendIng keeps a second chain from starting while one is already running.
        if (!sendIng)
        {
            sendIng = true;
            Send();
        }
    }

    void Send()
    {
        var info = queue.Dequeue();
        Common.WebServer.instance.Post(Common.WebServer.instance.AddressLogUrl + info.url, info.hashtable, (WWW str) =>
        {
            // The next send runs on every response, whether or not it failed, so an error does not
            // stall the queue.
            if (queue.Count > 0)
            {
                this.Send();
            }
            else
            {
                sendIng = false;
            }
        });
    }
}
