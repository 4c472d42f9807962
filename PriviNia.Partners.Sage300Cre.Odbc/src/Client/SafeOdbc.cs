/*
 * Turns a name into a bracketed identifier for ODBC SQL text. Sanitize doubles single quotes and
 * strips double quotes, semicolons, null, backspace, newline, carriage-return and tab characters.
 * ToString applies Sanitize and then adds any missing brackets.
 */
using System;
using System.Linq;

namespace PriviNia.Partners.Sage300Cre.Odbc.Client
{
    public class SafeOdbc
    {
        #region Public Properties

        public string SafeName { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public SafeOdbc(string name)
        {
            SafeName = name;
        }

        #endregion Public Constructors

        #region Public Methods

        public static string Sanitize(string name)
        {
            name = name.Replace("'", "''")
                 .Replace("\"", "")
                 .Replace("\0", "")
                 .Replace("\u0008", "")
                 .Replace("\n", "")
                 .Replace("\r", "")
                 .Replace("\t", "")
                 .Replace(";", "");

            return name;
        }

        public override string ToString()
        {
            // The sanitized text is written back into SafeName, not just returned.
            SafeName = Sanitize(SafeName);
            // Example: "O'Neil" becomes "[O''Neil]". An empty name makes First() throw.
            if (SafeName.First() != '[')
                SafeName = "[" + SafeName;
            if (SafeName.Last() != ']')
                SafeName += "]";
            return SafeName;
        }

        #endregion Public Methods
    }
}
