using System.Collections.Generic;

namespace BelvoTro.Classes.QrScan
{
	/// <summary>
	/// The guest's fields read from the ID card's code, and the document photos as base64.
	/// </summary>
	public class GuestInfo
	{
		public string Name { get; set; }
		public string LastName { get; set; }
		public string Gender { get; set; }
		public string IDNumber { get; set; }
		public string BirthDate { get; set; }
		public string IssueDate { get; set; }
		public List<string> ScannedDocuments { get; set; }
	}
}
