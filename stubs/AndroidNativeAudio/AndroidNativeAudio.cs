// Stands in for Android Native Audio (global namespace): the Android sound pool. Sounds are registered and played
// silently: load gives an id and calls back at once, play gives a stream id.
using System;

public static class AndroidNativeAudio
{
    private static int nextFileId = 1;
    private static int nextStreamId = 1;

    public static void makePool(int maxStreams = 16) { }
    public static void releasePool() { }

    public static int load(string audioFile, bool usePersistentDataPath = false, Action<int> callback = null)
    {
        int id = nextFileId++;
        callback?.Invoke(id);
        return id;
    }

    public static void unload(int fileID) { }

    public static int play(int fileID, float leftVolume = -1, float rightVolume = -1, int priority = 1, int loop = 0, float rate = 1)
        => nextStreamId++;
}
