/*
 * Base for scanners that run a console program and parse its standard output. The base constructor
 * calls the subclass's DefineCommand, so its flags are in place before any scan. ScanPorts and
 * ScanPortsString each start a new process and read its output to the end. Errors are printed to
 * the console and never rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Diagnostics;

namespace RegCoreLib.Monitor.Port
{
    /// <summary>
    /// Runs a console tool, netstat by default, and turns each line of its standard output into a
    /// NetstatInfo through the subclass's RetrievePortInfo.
    /// </summary>
    public abstract class AbstractPortScanner
    {
        /// <summary>
        /// The program name. ".exe" is added at launch, and the flag letters follow after a single
        /// dash.
        /// </summary>
        protected String command = "netstat";
        protected String commandAttribute = "";
        public AbstractPortScanner()
        {
            // This is a virtual call from the base constructor, so the subclass override runs
            // before the subclass constructor body.
            DefineCommand();
        }

        /// <summary>
        /// Appends letters, so "a" followed by "on" gives "aon". Null or empty input is ignored.
        /// </summary>
        public void AddAttribute(String att)
        {
            if (att != null && att.Length > 0)
            {
                commandAttribute += att;
            }
        }

        /// <summary>
        /// Replaces the flags. Null or empty input is ignored, so this cannot clear the flags.
        /// </summary>
        public void SetAttribute(String att)
        {
            if (att != null && att.Length > 0)
            {
                commandAttribute = att;
            }
        }

        /// <summary>
        /// With command "netstat" and flags "aon", returns "netstat -aon". Without flags, returns
        /// only "netstat".
        /// </summary>
        public string GetCommand()
        {
            if (commandAttribute.Length > 0)
                return command + " -" + commandAttribute;
            else
                return command;
        }

        protected abstract void DefineCommand();

        public NetstatInfo[] ScanPorts()
        {
            List<NetstatInfo> portNoList = new List<NetstatInfo>();
            try
            {
                Console.WriteLine("Executing command");
                Process proc = new Process();

                proc.StartInfo.FileName = command + ".exe";
                if (commandAttribute.Length > 0)
                {
                    proc.StartInfo.Arguments = "-" + commandAttribute;
                }
                else
                {
                    proc.StartInfo.Arguments = "";
                }
                // Standard output can be redirected only when UseShellExecute is false.
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.Start();

                String line = proc.StandardOutput.ReadLine();

                portNoList = new List<NetstatInfo>();
                // ReadLine returns null at the end of the stream, which ends the loop after the
                // process's output is complete.
                while (line != null)
                {
                    NetstatInfo info = RetrievePortInfo(line);
                    if (info != null)
                    {
                        portNoList.Add(info);
                    }
                    line = proc.StandardOutput.ReadLine();
                }

                proc.Close();
            }
            catch (System.InvalidOperationException e)
            {
                Console.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            
            // Returns the lines parsed before any failure. The result is empty if the process
            // could not start.
            return portNoList.ToArray();            
        }

        public string ScanPortsString()
        {
            String portList = null;
            try
            {
                Console.WriteLine("Executing command");
                Process proc = new Process();

                proc.StartInfo.FileName = command + ".exe";
                if (commandAttribute.Length > 0)
                {
                    proc.StartInfo.Arguments = "-" + commandAttribute;
                }
                else
                {
                    proc.StartInfo.Arguments = "";
                }                                
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.Start();

                String line = proc.StandardOutput.ReadLine();

                // Stays null if an exception happens before reading begins, so callers can get
                // null.
                portList = "";
                while (line != null)
                {
                    // Each line gets "\r\n" added back, including the last one.
                    portList += line + "\r\n";
                    line = proc.StandardOutput.ReadLine();
                }

                proc.Close();
            }

            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return portList;
        }

        /// <summary>
        /// Returns null for any line that should be skipped. ScanPorts drops those results.
        /// </summary>
        abstract protected NetstatInfo RetrievePortInfo(string st);
    }


    /// <summary>
    /// Header words and protocol/state names. DefaultPortScanner uses the five header words to
    /// recognize and skip header lines.
    /// </summary>
    class PortConstants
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
