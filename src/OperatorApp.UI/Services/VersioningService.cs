/*
 * Gates named features by server version. The constructor reads a JSON map from feature name to a
 * version bound out of a resource string. setServerInformation supplies the current server
 * version. getAccesibility then compares the two and returns whether the feature is allowed,
 * together with a label describing the required version.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using OperatorApp.Resources;
using Operator.Infrastructure.Dto;
using OperatorApp.Core;

namespace OperatorApp.UI.Services
{
	public class VersioningService
    {
		public Dictionary<string, VersionsModel> acessibility { get; set; }
		JsonSerializer _serializer;

		private Version CurrentVersion;

		public VersioningService()
		{
			_serializer = new JsonSerializer();
			JsonTextReader reader = new JsonTextReader(new System.IO.StringReader(MainResourceFile.VersionsAccessibility));

			try
			{
				this.acessibility = _serializer.Deserialize<Dictionary<string, VersionsModel>>(reader);
			}
			catch
			{
				// A malformed resource leaves the map null, and every feature then counts as
				// allowed.
				this.acessibility = null;
			}
		}

		public void setServerInformation(ServerInformation? serverInformation)
		{
			if(serverInformation is not null)
            {
				// A null argument leaves the previous version unchanged; a malformed ServerVersion
				// string makes System.Version throw here.
				this.CurrentVersion = new Version(serverInformation.ServerVersion);
			}
		}

		/// <summary>
		/// An unknown name, a missing map or an unknown current version all allow the feature.
		/// VersionAbove is checked first and wins when both bounds are set. With server 2.5 and
		/// VersionAbove "2.3", CompareTo gives a value ≥ 0, so the feature is allowed and the label
		/// is "2.3" plus a suffix. With VersionBelow "2.3", 2.5 compares greater and the feature is
		/// refused.
		/// </summary>
		public (bool, string) getAccesibility(string name)
		{
			if(this.acessibility is not null && this.acessibility.ContainsKey(name))
            {
				
				if(this.CurrentVersion is not null)
                {
					var values = this.acessibility[name];

					if(!values.VersionAbove.IsNullOrEmpty())
                    {
						return (CurrentVersion.CompareTo(new Version(this.acessibility[name].VersionAbove)) >= 0, this.acessibility[name].VersionAbove + " или выше");
					}
					else if(!values.VersionBelow.IsNullOrEmpty())
                    {
						return (CurrentVersion.CompareTo(new Version(this.acessibility[name].VersionBelow)) <= 0, this.acessibility[name].VersionBelow + " или ниже");
					}
					else
                    {
						return (true, "'Версия не указана'");
					}
				}
				else
                {
					return (true, "'Текущая версия не известна'");
				}
			}
			else
            {
				return (true, "");
			}
		}

		public class VersionsModel
        {
			public string? VersionAbove { get; set; }
			public string? VersionBelow { get; set; }
		}
	}
}
