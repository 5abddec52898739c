/*
 * Plain container for processor and system details. Every value is held as a string behind a
 * matching get/set property, with no parsing, conversion or validation. Values that are numeric by
 * nature, such as counts, speeds, sizes, masks and addresses, therefore arrive as text in whatever
 * format the filling code used. Any consumer must parse them itself and should expect null for
 * anything that was never set.
 */
namespace RegCoreLib.Monitor
{
    public class SystemCPUinfo
    {
        #region Fields
        /// <summary>
        /// A count stored as text; compare or add it only after parsing, because string comparison
        /// would order "16" before "4".
        /// </summary>
        string no_of_processors;
        string architecture;
        string processor_level;
        string processor_revision;
        string processor_reserved;
        /// <summary>
        /// Kept as text, so no unit is attached; the filling code decides the unit and the format.
        /// </summary>
        string processor_pagesize;
        /// <summary>
        /// Kept as text like the other speed values, so the unit suffix, if any, comes from the
        /// filling code.
        /// </summary>
        string max_clock_speed;
        string processor_type;
        /// <summary>
        /// A bit mask kept as a string; whether it is written in decimal or hexadecimal depends on
        /// the producer, so a parser must know which one it was.
        /// </summary>
        string active_processor_mask;
        string processor_allocation;
        /// <summary>
        /// Address bounds are stored as text rather than as numbers or pointers, so their base and
        /// width come from the filling code.
        /// </summary>
        string max_application_address;
        string min_application_address;
        string processor_name;
        /// <summary>
        /// Stored separately from max_clock_speed, and nothing here relates or reconciles the two.
        /// </summary>
        string processor_speed;
        string vendor;
        /// <summary>
        /// Free-form text; no property builds it from the other fields.
        /// </summary>
        string essential_info;
        #endregion
        #region Properties
        public string No_of_processors
        {
            get
            {
                return no_of_processors;
            }
            set
            {
                no_of_processors = value;
            }
        }
        public string Architecture
        {
            get
            {
                return architecture;
            }
            set
            {
                architecture = value;
            }
        }
        public string Processor_level
        {
            get
            {
                return processor_level;
            }
            set
            {
                processor_level = value;
            }
        }
        public string Processor_revision
        {
            get
            {
                return processor_revision;
            }
            set
            {
                processor_revision = value;
            }
        }
        public string Processor_reserved
        {
            get
            {
                return processor_reserved;
            }
            set
            {
                processor_reserved = value;
            }
        }
        public string Processor_pagesize
        {
            get
            {
                return processor_pagesize;
            }
            set
            {
                processor_pagesize = value;
            }
        }
        public string Max_clock_speed
        {
            get
            {
                return max_clock_speed;
            }
            set
            {
                max_clock_speed = value;
            }
        }
        public string Processor_type
        {
            get
            {
                return processor_type;
            }
            set
            {
                processor_type = value;
            }
        }
        public string Active_processor_mask
        {
            get
            {
                return active_processor_mask;
            }
            set
            {
                active_processor_mask = value;
            }
        }
        public string Processor_allocation
        {
            get
            {
                return processor_allocation;
            }
            set
            {
                processor_allocation = value;
            }
        }
        public string Max_application_address
        {
            get
            {
                return max_application_address;
            }
            set
            {
                max_application_address = value;
            }
        }
        public string Min_application_address
        {
            get
            {
                return min_application_address;
            }
            set
            {
                min_application_address = value;
            }
        }
        public string Processor_name
        {
            get
            {
                return processor_name;
            }
            set
            {
                processor_name = value;
            }
        }
        public string Processor_speed
        {
            get
            {
                return processor_speed;
            }
            set
            {
                processor_speed = value;
            }
        }
        public string Vendor
        {
            get
            {
                return vendor;
            }
            set
            {
                vendor = value;
            }
        }
        public string Essential_info
        {
            get
            {
                return essential_info;
            }
            set
            {
                essential_info = value;
            }
        }
        #endregion
    }
}
