/*
 * Pairs setup and teardown delegates for a using block: onCreate runs in the constructor and
 * onDispose on every Dispose call; null delegates are skipped.
 */
using System;
using UnityEngine;

public class UsingHelper : IDisposable
{
    public delegate void DVoid();

    private DVoid mOnDispose;

    public UsingHelper(DVoid onCreate, DVoid onDispose)
    {
        mOnDispose = onDispose;

        if (onCreate != null)
            onCreate();
    }

    public void Dispose()
    {
        if (mOnDispose != null)
            mOnDispose();
    }
}
