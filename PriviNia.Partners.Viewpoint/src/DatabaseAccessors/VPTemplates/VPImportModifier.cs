/*
 * A value object for one change to imported data: an import id, a positive identifier, the new
 * value, and flags for string handling and for applying the change before formatting. The first
 * constructor targets a single record by sequence number and sets findUniqueRecord to true. The
 * second takes no sequence number and sets findUniqueRecord to false, for changes meant to apply
 * to every record of the import. Both constructors reject a blank import id and an identifier
 * below 1.
 */
using System;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates
{
    public class VPImportModifier
    {
        public bool modifyBeforeFormatting { get; set; }
        public string importId { get; set; }

        public int recordSequenceNumber { get; set; }

        public bool findUniqueRecord { get; set; }

        public int identifier { get; set; }
        public string newValue { get; set; }

        public bool newValueIsString { get; set; }

        public VPImportModifier(string importId, int recordSequenceNumber, int identifier, string newValue,
            bool newValueIsString = false, bool modifyBeforeFormatting = false)
        {
            // The single string argument sets the exception's ParamName, so the text appears there
            // rather than as a separate message.
            if (string.IsNullOrWhiteSpace(importId)) throw new ArgumentNullException(@"Error creating import modifier: missing importId");
            // Sequence numbers start at 1, so 0 or a negative number is rejected.
            if (recordSequenceNumber < 1) throw new ArgumentOutOfRangeException(@"Error creating import modifier: invalid recordSequenceNumber: " + $"{recordSequenceNumber}. If this is import should be applied to ALL records in an importId, use alternate constructor and do not pass a record sequence number.");
            if (identifier < 1) throw new ArgumentOutOfRangeException(@"Error creating import modifier: Invalid Identifier: " + $"{identifier}");

            this.importId = importId;
            this.recordSequenceNumber = recordSequenceNumber;
            this.identifier = identifier;
            this.newValue = newValue;
            this.newValueIsString = newValueIsString;
            this.modifyBeforeFormatting = modifyBeforeFormatting;
            this.findUniqueRecord = true;
        }

        public VPImportModifier(string importId, int identifier, string newValue,
            bool newValueIsString = false, bool modifyBeforeFormatting = false)
        {
            if (string.IsNullOrWhiteSpace(importId)) throw new ArgumentNullException(@"Error creating import modifier: missing importId");

            if (identifier < 1) throw new ArgumentOutOfRangeException(@"Error creating import modifier: Invalid Identifier: " + $"{identifier}");

            this.importId = importId;
            // No sequence-number parameter exists here, so this assigns the property to itself and
            // it keeps its default of 0.
            this.recordSequenceNumber = recordSequenceNumber;
            this.identifier = identifier;
            this.newValue = newValue;
            this.newValueIsString = newValueIsString;
            this.modifyBeforeFormatting = modifyBeforeFormatting;
            // False marks the modifier as not tied to one record, in contrast to the
            // sequence-number constructor.
            this.findUniqueRecord = false;

        }
    }
}
