/*
 * Declares one check that compares two file paths for a match.
 */
using System;

namespace RegCoreLib.Match
{
    public interface FileMatching
    {
        Boolean Match(String filePath1, String filePath2);
    }
}
