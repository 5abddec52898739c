using System;

namespace RegCoreLib.StartUp
{
    public class StartUpApp
    {
        public string ValueName { get; set; }
        public string KeySource { get; set; }
        public string KeyDistination { get; set; }
        public string Value { get; set; }
        public bool Keyflag { get; set; }
        public bool Selected { get; set; }
        public void enable() { throw new NotImplementedException(); /* PLACEHOLDER */ }
        public void disable() { throw new NotImplementedException(); /* PLACEHOLDER */ }
        public void delete() { throw new NotImplementedException(); /* PLACEHOLDER */ }
    }
}
