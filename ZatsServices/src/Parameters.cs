using System.Xml.Serialization;

namespace Zats.Services
{
	/// <summary>
	/// Security 2 inclusion choices; a set DSK value overrides the DSK request count, and set
	/// granted schemes override the scheme request count.
	/// </summary>
	public class Parameters
	{
		/// <summary>
		/// DSK value to use in security 2 inclusion
		/// </summary>
		public byte[] InclusionDSKValue { get; set; }

		/// <summary>
		/// Schemes granted during security 2 inclusion
		/// </summary>
		public SecuritySchemes InclusionGrantedSchemes { get; set; }
        
		/// <summary>
		/// Whether to grant all requested schemes during security 2 inclusion
		/// </summary>
		public bool InclusionGrantAllRequestedSchemes { get; set; }

		/// <summary>
		/// The number of DSKs to request during Security 2 inclusion.
		/// If a DSK value is set this parameter will be ignored
		/// </summary>
		public int InclusionDSKRequestsCount { get; set; }

		/// <summary>
		/// The number of schemes to request during Security 2 inclusion.
		/// If granted schemes or grant requested schemes are set or fewer schemes are requested
		/// by the NIF, this parameter will be ignored
		/// </summary>
		public int InclusionSchemeRequestsCount { get; set; }

		/// <summary>
		/// The inclusion mode to use. If smart start mode is selected set the inclusion
		/// learn mode
		/// </summary>
		public Modes InclusionMode { get; set; }

		/// <summary>
		/// The learn mode to use when in smart start mode
		/// </summary>
		public LearnModes InclusionLearnMode { get; set; }
	}
}
