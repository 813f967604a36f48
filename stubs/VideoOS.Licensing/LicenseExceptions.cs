// Stand-in for the outside licensing library: its exceptions.
using System;

namespace VideoOS.Licensing
{
    [Serializable]
    public class LicenseException : Exception
    {
        public LicenseException(int errorNumber, string message) : base(message)
        {
            ErrorNumber = errorNumber;
        }

        public int ErrorNumber { get; }
    }

    /// <summary>The code is not of a fully defined product.</summary>
    [Serializable]
    public class FormatInvalidException : Exception
    {
        public FormatInvalidException(string message) : base(message) { }
    }

    [Serializable]
    public class ProductCodeInvalidException : Exception
    {
        public ProductCodeInvalidException(string message) : base(message) { }
    }

    [Serializable]
    public class SLCInvalidException : Exception
    {
        public SLCInvalidException(string message) : base(message) { }
    }
}
