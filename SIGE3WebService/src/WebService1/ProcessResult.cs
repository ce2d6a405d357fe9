/*
 * Holds a timestamp and a list of ids; the constructor starts the list empty so callers can add
 * ids without a null check.
 */
using System;
using System.Collections.Generic;

namespace WebService1
{
    public class ProcessResult
    {
        public ProcessResult()
        {
            IDS = new List<long>();
        }

        public DateTime DataHora { get; set; }

        public List<long> IDS { get; set; }

    }

}
