/*
 * Language pack update made of software updates and additional content, stored with data-contract
 * serialization. The constructor copies both sequences and builds an update key from the
 * upper-cased display name and the total item count. It also gathers every EULA URL of the
 * software updates. NormalizeLocale works on its own, mapping a locale string onto the supported
 * set and falling back from region to language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Update.Language
{
	[DataContract]
	[KnownType(typeof(UpdateKey))]
	[KnownType(typeof(SoftwareUpdate))]
	[KnownType(typeof(AdditionalContent))]
	public class LanguagePackUpdate : IUpdate, ILicensed
	{
		public LanguagePackUpdate(string displayName,
		                          IEnumerable<ISoftwareUpdate> softwareUpdates,
		                          IEnumerable<IAdditionalContent> additions)
		{
			softwareUpdates = softwareUpdates ?? Enumerable.Empty<ISoftwareUpdate>();
			m_softwareUpdates = softwareUpdates.ToList();

			additions = additions ?? Enumerable.Empty<IAdditionalContent>();
			m_additions = additions.ToList();

			//At time of writing, one language package has one image (kernel), and possibly one additional content; For clarity, we do not
			//want to write software update:1, additions:0.  Instead we want to write software update:0, additions:1
			string langUpdateKeyValue = string.Format("{0}.{1}", displayName.ToUpper(), m_softwareUpdates.Count + m_additions.Count);
			m_updateKey = new UpdateKey(UpdateType.LanguagePack, langUpdateKeyValue);
			// EULA URLs come only from software updates, in their order, with duplicates kept.
			m_eulaUrls = m_softwareUpdates.SelectMany(x => x.EulaUrls).ToList();
			m_displayName = displayName;
		}

		public IUpdateKey UpdateKey
		{
			get { return m_updateKey; }
		}

		public string DisplayName
		{
			get { return m_displayName; }
		}

		public IReadOnlyList<Uri> EulaUrls
		{
			get { return m_eulaUrls.AsReadOnly(); }
		}

		public IReadOnlyList<ISoftwareUpdate> SoftwareUpdates
		{
			get { return m_softwareUpdates.AsReadOnly(); }
		}

		public IReadOnlyList<IAdditionalContent> Additions
		{
			get { return m_additions.AsReadOnly(); }
		}

		[DataMember(Order = 0, Name = "UpdateKey")]
		private readonly IUpdateKey m_updateKey;
		[DataMember(Order = 1, Name = "DisplayName")]
		private readonly string m_displayName;
		[DataMember(Order = 2, Name = "EulaUrls")]
		private readonly List<Uri> m_eulaUrls;
		[DataMember(Order = 3, Name = "SoftwareUpdates")]
		private readonly List<ISoftwareUpdate> m_softwareUpdates;
		[DataMember(Order = 4, Name = "Additions")]
		private readonly List<IAdditionalContent> m_additions;

		/// <summary>
		/// Returns the locale if it is supported, with dashes turned into underscores and the
		/// caller's casing kept. Failing that, it returns the first two letters when the third
		/// character is an underscore, and otherwise null. Lookups lower-case the candidate first.
		/// Examples: "pt-BR" gives "pt_BR", "en-US" gives "en", and "zh-HK" and null both give
		/// null.
		/// </summary>
		public static string NormalizeLocale(string locale)
		{
			if (!string.IsNullOrEmpty(locale))
			{
				locale = locale.Replace('-', '_'); //replace en-US with en_US
				if (s_locales.Contains(locale.ToLowerInvariant()))
				{
					return locale;
				}

				// Only two-letter language prefixes are tried, so a tag like "fil_PH" is not
				// shortened and returns null.
				if (locale.Length > 2 && locale[2] == '_')
				{
					locale = locale.Substring(0, 2); //grab just en for en_US
					if (s_locales.Contains(locale.ToLowerInvariant()))
					{
						return locale;
					}
				}
			}

			return null;
		}

		//Limits the languages that auto update considers for language pack updates.
		private static readonly HashSet<string> s_locales = new HashSet<string> { "af", "ar", "bg", "ca", "cs", "da", "de", "el", "en", "es", "et", "fa", "fi",
		                                                                          "fr", "he", "hr", "hu", "id", "is", "it", "ja", "ko", "lb", "lt", "lv",
		                                                                          "mn_mn", "ms", "nb", "nl", "nn", "no", "pl", "pt", "pt_br", "pt_pt", "ro",
		                                                                          "ru", "sk", "sl", "sr", "sv", "th", "tr", "uk", "vi_vn", "zh_cn", "zh_tw" };
	}
}
