/*
 * Converts between tag lists and a pipe-delimited, URL-encoded string. Also imports an XML prayer
 * list of schema version 6 into a PrayerListSyncItem, plus a PrayerStatusSyncItem for each
 * imported prayer that carries a last-prayed date. LoadFromXml reads each root child as a prayer
 * and builds its PrayerSchedule from the repeat attribute and the frequency and limiter children.
 * It then keys the prayer with GenerateGuidFromPrayer, which derives a Guid from the list id and
 * the prayer's fields, so a prayer whose key was already seen is skipped. Malformed input surfaces
 * mostly as FormatException, either from the helper factories or from the parse calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Libronix.Utility;
using Libronix.Utility.IfNotNull;

namespace Lorvinix.Documents.Contracts.PrayerLists
{
	public static class PrayerListsUtility
	{
		/// <summary>
		/// LoadFromXml accepts only input whose xml-version attribute parses to exactly this value.
		/// </summary>
		private const int c_nXmlVersion = 6;
		/// <summary>
		/// Dates in the XML, and in the text that feeds the prayer key, use this invariant
		/// year-month-day pattern.
		/// </summary>
		private const string c_strXmlDateFormat = "yyyy-MM-dd";

		public static ReadOnlyCollection<string> TagStringToList(string tagString)
		{
			// Null or empty input yields an empty collection rather than a collection holding one
			// empty tag.
			if (tagString.IsNullOrEmpty())
			{
				return ListUtility.CreateReadOnlyCollection<string>();
			}
			UrlEncodingSettings settings = UrlEncodingSettings.HttpUtilitySettings;
			// Each pipe-separated piece is URL-decoded, so "a|b%7Cc" yields "a" and "b|c".
			return (from x in (tagString ?? "").Split('|')
			select UrlEncoding.Decode(x, settings)).ToReadOnlyCollection();
		}

		/// <summary>
		/// Inverse of TagStringToList: each tag is URL-encoded with the same settings and the
		/// results are joined with pipes. A null list is treated as empty.
		/// </summary>
		public static string TagListToString(IList<string> tagList)
		{
			UrlEncodingSettings settings = UrlEncodingSettings.HttpUtilitySettings;
			return (from x in tagList.EmptyIfNull()
			select UrlEncoding.Encode(x, settings)).Join("|");
		}

		public static void LoadFromXml(string xml, Guid prayerListId, string userId, out PrayerListSyncItem prayerListSyncItem, out List<PrayerStatusSyncItem> prayerStatusSyncItems)
		{
			// XElement.Parse throws on malformed XML text before any of the checks below run.
			XElement root = XElement.Parse(xml);
			prayerStatusSyncItems = new List<PrayerStatusSyncItem>();
			Dictionary<Guid, Prayer> prayers = new Dictionary<Guid, Prayer>();
			if (root.Name != (XName)"prayer-list" || root == null)
			{
				throw CreateMissingElementException("prayer-list");
			}
			string version = root.Attribute((XName)"xml-version").IfNotNull<XAttribute, string>(x => x.Value);
			if (version.IsNullOrEmpty())
			{
				throw CreateMissingAttributeException("xml-version", "prayer-list");
			}
			// int.Parse throws on a non-numeric version, and a numeric version other than 6 is
			// rejected with FormatException.
			if (int.Parse(version) != c_nXmlVersion)
			{
				throw new FormatException("Cannot parse XML prayer list: Incorrect XML schema version");
			}
			// Every child element of the root is read as a prayer, whatever its name.
			foreach (XElement prayerElement in root.Elements())
			{
				Prayer prayer = new Prayer
				{
					Title = prayerElement.Attribute((XName)"title").IfNotNull<XAttribute, string>(x => x.Value),
					Notes = prayerElement.Attribute((XName)"notes").IfNotNull<XAttribute, string>(x => x.Value),
					Answer = prayerElement.Attribute((XName)"answer").IfNotNull<XAttribute, string>(x => x.Value)
				};
				// The repeat attribute is required and must parse as a boolean. It only sets
				// IsEnabled, and the frequency child still fills in the schedule fields either
				// way.
				string repeat = prayerElement.Attribute((XName)"repeat").IfNotNull<XAttribute, string>(x => x.Value);
				if (repeat.IsNullOrEmpty())
				{
					throw CreateMissingAttributeException("repeat", "prayer");
				}
				PrayerSchedule schedule = new PrayerSchedule
				{
					IsEnabled = bool.Parse(repeat)
				};
				List<string> tags = new List<string>();
				// Children other than tag and frequency are ignored.
				foreach (XElement child in prayerElement.Elements())
				{
					if (child.Name == (XName)"tag")
					{
						tags.Add(child.Value);
					}
					else if (child.Name == (XName)"frequency")
					{
						// Each of these four attributes is optional, but any that is present must
						// parse.
						schedule.StartDate = child.Attribute((XName)"start-date").IfNotNull<XAttribute, DateTime>(x => XmlStringToDate(x.Value));
						schedule.UseStartDate = child.Attribute((XName)"start-date-selected").IfNotNull<XAttribute, bool>(x => bool.Parse(x.Value));
						schedule.EndDate = child.Attribute((XName)"end-date").IfNotNull<XAttribute, DateTime>(x => XmlStringToDate(x.Value));
						schedule.UseEndDate = child.Attribute((XName)"end-date-selected").IfNotNull<XAttribute, bool>(x => bool.Parse(x.Value));
						// A frequency element without a limiter is rejected. When the limiter has
						// several children, each recognized one overwrites Recurrence, so the last
						// wins; unrecognized names are skipped.
						XElement limiter = child.Element((XName)"limiter");
						if (limiter == null)
						{
							throw CreateMissingElementException("limiter");
						}
						foreach (XElement limit in limiter.Elements())
						{
							switch (limit.Name.ToString())
							{
							case "day":
								schedule.Recurrence = PrayerScheduleRecurrence.Daily;
								break;
							case "week":
							{
								schedule.Recurrence = PrayerScheduleRecurrence.Weekly;
								List<string> days = new List<string>();
								// Each weekday attribute counts as false when absent, and any
								// present value must parse as a boolean. WeeklyDays gets the
								// selected names in Sunday-first order joined by commas, so monday
								// and friday set to true give "monday,friday".
								string dayValue = limit.Attribute((XName)"sunday").IfNotNull<XAttribute, string>(x => x.Value);
								if (bool.Parse(dayValue ?? "false"))
								{
									days.Add("sunday");
								}
								dayValue = limit.Attribute((XName)"monday").IfNotNull<XAttribute, string>(x => x.Value);
								if (bool.Parse(dayValue ?? "false"))
								{
									days.Add("monday");
								}
								dayValue = limit.Attribute((XName)"tuesday").IfNotNull<XAttribute, string>(x => x.Value);
								if (bool.Parse(dayValue ?? "false"))
								{
									days.Add("tuesday");
								}
								dayValue = limit.Attribute((XName)"wednesday").IfNotNull<XAttribute, string>(x => x.Value);
								if (bool.Parse(dayValue ?? "false"))
								{
									days.Add("wednesday");
								}
								dayValue = limit.Attribute((XName)"thursday").IfNotNull<XAttribute, string>(x => x.Value);
								if (bool.Parse(dayValue ?? "false"))
								{
									days.Add("thursday");
								}
								dayValue = limit.Attribute((XName)"friday").IfNotNull<XAttribute, string>(x => x.Value);
								if (bool.Parse(dayValue ?? "false"))
								{
									days.Add("friday");
								}
								dayValue = limit.Attribute((XName)"saturday").IfNotNull<XAttribute, string>(x => x.Value);
								if (bool.Parse(dayValue ?? "false"))
								{
									days.Add("saturday");
								}
								schedule.WeeklyDays = string.Join(",", days.ToArray());
								break;
							}
							case "month":
								// A month limiter needs option DayNumber or OrdinalWeekday. Any
								// other value, or no option at all, is reported as a missing
								// option attribute.
								switch (limit.Attribute((XName)"option").IfNotNull<XAttribute, string>(x => x.Value))
								{
								case "DayNumber":
								{
									schedule.Recurrence = PrayerScheduleRecurrence.Monthly;
									string dayOfMonth = limit.Attribute((XName)"day-of-month").IfNotNull<XAttribute, string>(x => x.Value);
									if (dayOfMonth.IsNullOrEmpty())
									{
										throw CreateMissingAttributeException("day-of-month", "month");
									}
									schedule.MonthlyDay = int.Parse(dayOfMonth);
									break;
								}
								case "OrdinalWeekday":
								{
									schedule.Recurrence = PrayerScheduleRecurrence.MonthlyByWeek;
									string ordinalDay = limit.Attribute((XName)"ordinal-day-in-month").IfNotNull<XAttribute, string>(x => x.Value);
									if (ordinalDay.IsNullOrEmpty())
									{
										throw CreateMissingAttributeException("ordinal-day-in-month", "month");
									}
									schedule.MonthlyByWeekNumber = int.Parse(ordinalDay);
									string dayOfWeek = limit.Attribute((XName)"day-of-week-in-month").IfNotNull<XAttribute, string>(x => x.Value);
									if (dayOfWeek.IsNullOrEmpty())
									{
										throw CreateMissingAttributeException("day-of-week-in-month", "month");
									}
									// An unparseable weekday name falls back to
									// default(DayOfWeek), Sunday, instead of failing.
									schedule.MonthlyByWeekDay = EnumUtility.TryParse<DayOfWeek>(dayOfWeek).GetValueOrDefault();
									break;
								}
								default:
									throw CreateMissingAttributeException("option", limit.Name.ToString());
								}
								break;
							case "year":
							{
								schedule.Recurrence = PrayerScheduleRecurrence.Yearly;
								string specificDate = limit.Attribute((XName)"specific-date").IfNotNull<XAttribute, string>(x => x.Value);
								if (specificDate.IsNullOrEmpty())
								{
									throw CreateMissingAttributeException("specific-date", "year");
								}
								schedule.YearlyDate = XmlStringToDate(specificDate);
								break;
							}
							}
						}
					}
				}
				prayer.Tags = tags.AsReadOnly();
				prayer.Schedule = schedule;
				prayer.UserId = userId;
				// The key is computed only after tags, schedule and UserId are set, because all of
				// them feed into it. A prayer whose key already exists is dropped together with
				// its last-prayed status, so the first occurrence is kept.
				Guid key = GenerateGuidFromPrayer(prayer, prayerListId);
				if (prayers.ContainsKey(key))
				{
					continue;
				}
				prayers.Add(key, prayer);
				XAttribute lastPrayed = prayerElement.Attribute((XName)"last-prayed");
				if (lastPrayed != null)
				{
					// The status item reuses the prayer's key, converted with
					// PrayerStatusSyncItem's own id format.
					prayerStatusSyncItems.Add(new PrayerStatusSyncItem
					{
						Id = PrayerStatusSyncItem.ConvertGuidToId(key),
						LastPrayed = XmlStringToDate(lastPrayed.Value)
					});
				}
			}
			// Only Prayers is filled in; Title, GroupId and the item's Id are left unset.
			prayerListSyncItem = new PrayerListSyncItem
			{
				Prayers = prayers.AsReadOnly()
			};
		}

		private static FormatException CreateMissingElementException(string element)
		{
			return new FormatException("Missing element \"" + element + "\" in XML prayer list source.");
		}

		private static FormatException CreateMissingAttributeException(string attribute, string element)
		{
			return new FormatException("Missing attribute \"" + attribute + "\" in element \"" + element + "\" in XML prayer list source.");
		}

		private static DateTime XmlStringToDate(string strDate)
		{
			// ParseExact with the invariant culture accepts only the exact pattern and throws
			// FormatException otherwise.
			return DateTime.ParseExact(strDate, c_strXmlDateFormat, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Writes the list id and the prayer's fields one per line into memory with StreamWriter's
		/// default UTF-8 encoding, then derives the key from those bytes under a fixed namespace
		/// Guid. Null text fields become empty lines. Schedule fields are written only when the
		/// schedule is enabled, so disabled schedules with different settings produce the same
		/// text. The duplicate check in LoadFromXml depends on this text matching for prayers that
		/// should share a key.
		/// </summary>
		private static Guid GenerateGuidFromPrayer(Prayer prayerItem, Guid prayerListId)
		{
			using MemoryStream memoryStream = new MemoryStream();
			using (StreamWriter streamWriter = new StreamWriter(memoryStream))
			{
				// A fixed "\n" keeps the bytes independent of the platform's newline.
				streamWriter.NewLine = "\n";
				streamWriter.WriteLine(prayerListId.ToLowerNoDashString());
				streamWriter.WriteLine(prayerItem.ModifiedDate.ToIso8601());
				streamWriter.WriteLine(prayerItem.UserId);
				streamWriter.WriteLine(prayerItem.Title ?? "");
				streamWriter.WriteLine(prayerItem.Notes ?? "");
				streamWriter.WriteLine(prayerItem.Answer ?? "");
				// Tags are written in list order, so the same tags in a different order give
				// different text and a different key.
				IfNotNullExtensionMethod.IfNotNull<ReadOnlyCollection<string>>(prayerItem.Tags, (Action<ReadOnlyCollection<string>>)delegate(ReadOnlyCollection<string> x)
				{
					x.ForEach((Action<string>)delegate(string y)
					{
						streamWriter.WriteLine(y);
					});
				});
				if (prayerItem.Schedule.IsEnabled)
				{
					streamWriter.WriteLine(IfNotNullExtensionMethod.IfNotNull<DateTime, string>(prayerItem.Schedule.StartDate, (Func<DateTime, string>)((DateTime x) => x.ToString(c_strXmlDateFormat))) ?? "");
					streamWriter.WriteLine(prayerItem.Schedule.UseStartDate);
					streamWriter.WriteLine(IfNotNullExtensionMethod.IfNotNull<DateTime, string>(prayerItem.Schedule.EndDate, (Func<DateTime, string>)((DateTime x) => x.ToString(c_strXmlDateFormat))) ?? "");
					streamWriter.WriteLine(prayerItem.Schedule.UseEndDate);
					streamWriter.WriteLine(prayerItem.Schedule.Recurrence);
					streamWriter.WriteLine(prayerItem.Schedule.Interval.GetValueOrDefault());
					// WeeklyDays is written one character per line, not one day name per line.
					IfNotNullExtensionMethod.IfNotNull<string>(prayerItem.Schedule.WeeklyDays, (Action<string>)delegate(string x)
					{
						x.ToCharArray().ForEach((Action<char>)delegate(char y)
						{
							streamWriter.WriteLine(y);
						});
					});
					streamWriter.WriteLine(prayerItem.Schedule.MonthlyDay.GetValueOrDefault());
					streamWriter.WriteLine(prayerItem.Schedule.MonthlyByWeekNumber.GetValueOrDefault());
					streamWriter.WriteLine(prayerItem.Schedule.MonthlyByWeekDay.GetValueOrDefault());
					streamWriter.WriteLine(IfNotNullExtensionMethod.IfNotNull<DateTime, string>(prayerItem.Schedule.YearlyDate, (Func<DateTime, string>)((DateTime x) => x.ToString(c_strXmlDateFormat))) ?? "");
				}
				// The writer buffers output, so it must be flushed before ToArray reads the
				// stream.
				streamWriter.Flush();
				return GuidUtility.Create(s_prayerListNamespace, memoryStream.ToArray());
			}
		}

		/// <summary>
		/// Namespace for every key GenerateGuidFromPrayer derives; changing it changes every
		/// generated prayer key.
		/// </summary>
		private static readonly Guid s_prayerListNamespace = new Guid("ff566cad-a554-4d84-b8c8-0b1c199a3d5a");
	}
}
