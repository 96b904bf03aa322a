using SearchLibrary.Common;
using System.Windows.Forms;
using Microsoft.Win32;
using SearchLibrary;
using SearchLibrary.GUI;
using System;
namespace FileSearchPlugin
{
	/// <summary>
	/// The PersonType derived class of the FilterType class
	/// </summary>
	public class PersonType : FilterType {

		//The author name associated with this type
		public string personName;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inPerson">The author name to match</param>
		/// <param name="inName">The Description of the file type that will be displayed it inName is not null</param>
		/// <param name="inAllowed">Whether or not this file type is in the search filter</param>
		public PersonType(string inPerson, string inName, bool inAllowed) {
			allowed = inAllowed;
			name = inName;
			other = false;
			// Lower-cased so matches() compares without regard to case.
			personName = inPerson.ToLower();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inPerson">The author name to match</param>
		/// <param name="inName">The Description of the file type that will be displayed it inName is not null</param>
		/// <param name="inAllowed">Whether or not this file type is in the search filter</param>
		/// <param name="inOther">Whether this file type is the never show filter</param>
		public PersonType(string inPerson, string inName, bool inAllowed, bool inOther) {
			allowed = inAllowed;
			name = inName;
			other = inOther;
			personName = inPerson.ToLower();
		}

		/// <summary>
		/// Overridden from FilterType
		/// </summary>
		/// <param name="nameObj">Object that is returned via the provideMatchObject()</param>
		/// <returns>Whether or not the object matches the author</returns>
		public override bool matches(object nameObj) {
			// Whole-name equality ignoring case, not a substring test: "ann" does not match "Ann
			// Lee". A null argument throws.
			string name = (string)nameObj;
			return personName.Equals(name.ToLower());
		}

		/// <summary>
		/// Overridden from FilterType
		/// </summary>
		/// <param name="inResult">the result to get the Object from</param>
		/// <returns>the Object to check</returns>
		public override Object provideMatchObject(Result inResult) {
			// The author of a FileResult, otherwise null.
			if(inResult is FileResult)
				return ((FileResult)inResult).getAuthor();
			return null;
		}
	}
}
