/*
 * Pairs one path with its size as a row in a cleaner strategy's file list.
 * CleanerStrategyModel.Scan fills both from the strategy's dictionary, and neither setter raises a
 * notification.
 */
using System;
using UtiFramework;

namespace DorsaRel.Models
{
    public class FileDirectoryInfo : ModelBase
    {
        private String path;
        private double size;

        public String Path
        {
            get
            {
                return path;
            }

            set
            {
                path = value;
            }
        }

        public double Size
        {
            get
            {
                return size;
            }

            set
            {
                size = value;
            }
        }
    }
}
