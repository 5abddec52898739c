/*
 * String constants naming netstat output column headers, connection states and protocols. The
 * fields are static but not readonly, so any code can reassign them.
 */
using System;

namespace RegCoreLib.Monitor.Port
{
    public class NetstatConstants
    {
        public static String PID = "PID";
        public static String LOCAL_ADDRESS = "Local Address";
        public static String FOREIGN_ADDRESS = "Foreign Address";
        public static String STATE = "State";
        public static String PROTO = "Proto";
        public static String LISTENTING = "LISTENING";
        public static String ESTABLISHED = "ESTABLISHED";
        public static String TCP = "TCP";
        public static String UDP = "UDP";

    }
}
