/*
 * Holds descriptive values for a single disk as plain get/set properties over private fields, with
 * no computation or validation. Sizes are doubles whose unit is whatever the filling code chose.
 */
namespace RegCoreLib.Monitor
{
    public class Diskinfo
    {
        #region Fiedls
        string disk_letter;
        /// <summary>
        /// No unit is fixed here; the code that fills this object decides whether it means bytes,
        /// megabytes or something else.
        /// </summary>
        double disk_size;
        double disk_free;
        /// <summary>
        /// Stored on its own: nothing derives it from disk_size and disk_free, so it stays
        /// consistent with them only if the filling code keeps it so.
        /// </summary>
        double disk_free_percentage;
        /// <summary>
        /// Kept as text, so any formatting of the serial number is whatever the source supplied.
        /// </summary>
        string volumn_serial_no;
        string file_system;
        string device_type;
        #endregion
        #region Properties
        public string Disk_letter
        {
            get
            {
                return disk_letter;
            }
            set
            {
                disk_letter = value;
            }
        }

        public double Disk_size
        {
            get
            {
                return disk_size;
            }
            set
            {
                disk_size = value;
            }
        }

        public double Disk_free
        {
            get
            {
                return disk_free;
            }
            set
            {
                disk_free = value;
            }
        }

        public double Disk_free_percentage
        {
            get
            {
                return disk_free_percentage;
            }
            set
            {
                disk_free_percentage = value;
            }
        }

        public string Volumn_serial_no
        {
            get
            {
                return volumn_serial_no;
            }
            set
            {
                volumn_serial_no = value;
            }
        }

        public string File_system
        {
            get
            {
                return file_system;
            }
            set
            {
                file_system = value;
            }
        }

        public string Device_type
        {
            get
            {
                return device_type;
            }
            set
            {
                device_type = value;
            }
        }
        #endregion
    }
}
