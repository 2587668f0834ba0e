/*
 * Holds the state for parsing one file: the file name given at construction, a pointer to a native
 * parser, cancellation and file-type fields, and a size and an index for a descriptor array.
 */
using ParserLibInterface;
using System;
using ParserLibWrapper;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Enums;
using RalnoVan.Shared.CoreWiFi;
using System.Linq.Expressions;
using msclr.interop;


namespace ParserLibWrapper
{
    public partial class Wrapper
    {
        private string _fileType;
        private bool _cancelling;
        private string _fileName;

        unsafe private Parser* _parser;

        private uint _pdArraySize;
        private uint _pdArrayIndex;

        public Wrapper(String fileName)
        {
            _fileName = fileName;
        }

        /// <summary>
        /// Returns whatever is stored in _fileType, or null if nothing has been stored.
        /// </summary>
        public string getFileType()
        {
            return _fileType;
        }
    }
}
