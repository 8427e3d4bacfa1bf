/*
 * Defines the RequestStatus values that server status numbers are cast to, and SizeQueue, a
 * bounded queue. Enqueue waits while the queue is full and Dequeue waits while it is empty, each
 * holding the queue's lock. PulseAll wakes waiting threads when the count leaves empty or leaves
 * full.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using CustomDebugLogger;
using DevToDev;
using TelreVex.MagicBakery;
using ServerJsonModels;
using UnityEngine;
using UnityEngine.Networking;
using DorbeRo.Match2;

public enum RequestStatus
{
    Ok,
    Error,
    NoConnection
}

public class SizeQueue<T>
{
    private readonly int maxSize;
    private readonly Queue<T> queue = new Queue<T>();

    public SizeQueue(int maxSize)
    {
        this.maxSize = maxSize;
    }

    public void Enqueue(T item)
    {
        lock (queue)
        {
            while (queue.Count >= maxSize)
            {
                Monitor.Wait(queue);
            }
            queue.Enqueue(item);
            if (queue.Count == 1) { Monitor.PulseAll(queue); }
        }
    }

    public T Dequeue()
    {
        lock (queue)
        {
            while (queue.Count == 0)
            {
                Monitor.Wait(queue);
            }
            T item = queue.Dequeue();
            // Wakes blocked producers when the count drops from full to one below the limit.
            if (queue.Count == maxSize - 1) { Monitor.PulseAll(queue); }
            return item;
        }
    }

    public int Count
    {
        get
        {
            lock (queue)
            {
                return queue.Count;
            }
        }
    }
}
