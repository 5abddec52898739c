/*
 * Declares two searches, one file against candidates and one grouping all candidates;
 * StopFileMatching is a flag subclasses may check.
 */
using System;
using System.Collections.Generic;

namespace RegCoreLib.Match
{
    public abstract class BaseFileMatchingStrategy
    {
        public bool StopFileMatching { get; set; }
        public abstract List<string> FindMatchingFiles(String fileToMatch, List<String> candidates);
        public abstract List<List<string>> FindMatchingFiles(List<String> candidates);
    }
}
