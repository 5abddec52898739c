/*
 * Holds a status text and a matched text for one file comparison result. The setters store values
 * without raising change notifications, so a change made after binding is not announced.
 */
using System;
using UtiFramework;

namespace DorsaRel.Models
{
    public class FileCompareModel : ModelBase
    {
        String status;
        String matched;
        

        public string Status
        {
            get
            {
                return status;

            }

            set
            {
                status = value;
            
            }
        }

        public String Matched
        {
            get
            {
                return matched;
            }

            set
            {
                matched = value;
            }
        }
        public FileCompareModel(string status, string matched)
        {
            Status = status;
            Matched = matched;
        }

        public FileCompareModel()
        {

        }
    }
}
