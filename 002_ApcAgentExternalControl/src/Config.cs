/*
 * Holds the named-pipe addresses; FullAddress joins BaseAddress and Path with a slash, giving the
 * endpoint the server opens.
 */
using System;

namespace ApcAgentExternalControl
{
    public static class Config
    {
        public static String BaseAddress
        {
            get { return "net.pipe://localhost/ApcAgent/remoteControl"; }
        }

        public static String Path 
        {
            get { return "ApcAgent/remoteControl"; }
        }

        public static String FullAddress
        {
            get { return BaseAddress + "/" + Path; }
        }
    }
}
