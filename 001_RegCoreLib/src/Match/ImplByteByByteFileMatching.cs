using System;

namespace RegCoreLib.Match
{
    public class ImplByteByByteFileMatching
    {
        public Boolean Match(String filePath1, String filePath2) { throw new NotImplementedException(); /* PLACEHOLDER */ }
    }
}
