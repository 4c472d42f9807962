using System;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates
{
	/// <summary>
	/// Replacement value for one field, located by its position in the insert lists, within one
	/// record or every record of an import.
	/// </summary>
	public class VPImportModifier
	{
		public bool modifyBeforeFormatting { get; set; }
		public string importId { get; set; }
		public int recordSequenceNumber { get; set; } //positive nonzero is record#, 0 if all records, else -1
		public bool findUniqueRecord { get; set; } //only true if recordSequenceNumber > 0
		public int identifier { get; set; } //identified by the position it is in the insert lists
		public string newValue { get; set; }
		public bool newValueIsString { get; set; }

		public VPImportModifier(string importId, int recordSequenceNumber, int identifier, string newValue, bool newValueIsString = false, bool modifyBeforeFormatting = false)
		{
			// Whitespace-only ids count as missing.
			if (string.IsNullOrWhiteSpace(importId))
				throw new ArgumentNullException("Error creating import modifier: missing importId");

			// Only 1 or higher is accepted here. Zero, which means all records, is rejected in
			// this constructor.
			if (recordSequenceNumber < 1)
				throw new ArgumentOutOfRangeException($"Error creating import modifier: invalid recordSequenceNumber: {recordSequenceNumber}. If this is import should be applied to ALL records in an importId, use alternate constructor and do not pass a record sequence number.");

			// Position 0 is accepted here, unlike the all-records constructor, which requires at
			// least 1.
			if (identifier < 0)
				throw new ArgumentOutOfRangeException("Error creating import modifier: Invalid Identifier: " + identifier);

			this.importId = importId;
			this.recordSequenceNumber = recordSequenceNumber;
			this.identifier = identifier;
			this.newValue = newValue;
			this.newValueIsString = newValueIsString;
			this.modifyBeforeFormatting = modifyBeforeFormatting;
			// True only in this constructor, matching a sequence number of 1 or more.
			this.findUniqueRecord = true;
		}

		/// <summary>
		/// Create an import modifier that applies to all records in an import. Useful to target header fields of records instead of transcribable records,
		/// because all records in a header should have same values.
		/// </summary>
		/// <param name="importId"></param>
		/// <param name="identifier"></param>
		/// <param name="newValue"></param>
		/// <param name="newValueIsString"></param>
		/// <param name="modifyBeforeFormatting"></param>
		public VPImportModifier(string importId, int identifier, string newValue, bool newValueIsString = false, bool modifyBeforeFormatting = false)
		{
			if (string.IsNullOrWhiteSpace(importId))
				throw new ArgumentNullException("Error creating import modifier: missing importId");

			// Identifier must be 1 or higher here.
			if (identifier < 1)
				throw new ArgumentOutOfRangeException("Error creating import modifier: Invalid Identifier: " + identifier);

			this.importId = importId;
            recordSequenceNumber = recordSequenceNumber;
			this.identifier = identifier;
			this.newValue = newValue;
			this.newValueIsString = newValueIsString;
			this.modifyBeforeFormatting = modifyBeforeFormatting;
			// False means the value applies to every record of importId.
			this.findUniqueRecord = false;
		}
	}
}
