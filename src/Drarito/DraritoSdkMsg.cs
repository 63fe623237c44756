namespace Drarito
{
    /// <summary>
    /// Entry of the publisher's PC sign-in kit: every caller gets the one shared Sdk, so the
    /// settings made by one CreateInstance call are seen by the next.
    /// </summary>
    public static class DraritoSdkMsg
    {
        private static Sdk s_Instance;

        public static Sdk CreateInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new Sdk();
            }
            return s_Instance;
        }
    }
}
