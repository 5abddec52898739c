using System;
using System.ComponentModel;
using System.IO;

namespace RegCoreLib.StartUp
{
    /// <summary>
    /// One startup item as StartUpManager lists it. A registry value (Keyflag true) lives as
    /// ValueName = Value under the key KeySource; a shortcut (Keyflag false) is the file Value in
    /// the folder KeySource. KeyDistination is where disabling, or for a disabled item enabling,
    /// moves it.
    /// </summary>
    public class StartUpApp : INotifyPropertyChanged
    {
        RegistryHelper regHelper = new RegistryHelper();
        private bool selected;

        public event PropertyChangedEventHandler PropertyChanged;

        public string ValueName { get; set; }
        public string KeySource { get; set; }
        public string KeyDistination { get; set; }
        public string Value { get; set; }
        public bool Keyflag { get; set; }

        /// <summary>
        /// Ticked in the program's lists; raises a change so the check box follows it.
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Selected"));
                }
            }
        }

        /// <summary>
        /// Moves an item of the disabled list back, its KeyDistination being the Run key or Startup folder.
        /// </summary>
        public void enable()
        {
            move();
        }

        /// <summary>
        /// Moves an item of the enabled list to the program's holding key or folder.
        /// </summary>
        public void disable()
        {
            move();
        }

        /// <summary>
        /// Removes the item where it lives now.
        /// </summary>
        public void delete()
        {
            if (Keyflag)
            {
                regHelper.deleteRegValue(KeySource, ValueName);
            }
            else
            {
                File.Delete(Value);
            }
        }

        /// <summary>
        /// A registry value is written at the destination before it is removed at the source; a
        /// shortcut file keeps its name in the destination folder.
        /// </summary>
        private void move()
        {
            if (Keyflag)
            {
                regHelper.setRegValue(KeyDistination, Value, ValueName);
                regHelper.deleteRegValue(KeySource, ValueName);
            }
            else
            {
                File.Move(Value, Path.Combine(KeyDistination, Path.GetFileName(Value)));
            }
        }
    }
}
