/*
 * Signals that reading an Excel sheet tab through OLE DB failed.
 */
using System;

namespace PrefDataImporter
{
    class InvalidExcelSheetTabNameException : Exception
    {
        public InvalidExcelSheetTabNameException(string message) 
            : base(message) { }
    }
}
