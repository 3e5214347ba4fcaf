/*
 * Exercises the Configuration singleton's store. Saving an entry twice must replace both its value
 * and its option list, and the media types must include the default last media type. The
 * recent-catalog list must be kept newest first, without duplicates and capped at ten.
 */
using System.Linq;
using Xunit;

namespace mcat.Tests
{
	public class ConfigurationTests : ProgramTest
	{
		[Fact]
		public void SavedSettingReplacesTheValueAndOptionsBefore ()
		{
			ConfigEntry ce = new ConfigEntry { Parameter = "TEST_SETTING", DefaultValue = "d", HasDefault = true, ActualValue = "v1" };
			ce.Options.Add (2, "b");
			ce.Options.Add (1, "a");
			Configuration.Instance.SaveConfig (ce);
			ce.ActualValue = "v2";
			// Option 2 is dropped before the second save, and only "a" comes back, so options from
			// the first save must not linger.
			ce.Options.Remove (2);
			Configuration.Instance.SaveConfig (ce);

			ConfigEntry back = Configuration.Instance.GetConfig ("TEST_SETTING");
			Assert.Equal ("v2", back.ActualValue);
			Assert.Equal ("d", back.DefaultValue);
			Assert.True (back.HasDefault);
			Assert.Equal (new[] { "a" }, back.Options.Values);
		}

		[Fact]
		public void MediaTypesOfferTheDefaultType ()
		{
			ConfigEntry types = Configuration.Instance.GetConfig (KnownConfigParameters.MEDIA_TYPES.Parameter);
			Assert.Contains (KnownConfigParameters.LAST_MEDIA_TYPE.DefaultValue, types.Options.Values);
		}

		[Fact]
		public void RecentCatalogsAreNewestFirstEachOnceAtMostTen ()
		{
			for (int i = 0; i < 12; i++)
				Configuration.Instance.SaveMRU ("/recent/" + i + ".cat");
			// Paths 0 to 11 leave 11 down to 2 in the list, since 0 and 1 fall off at ten; saving
			// 5 again moves it to the front without adding a second copy, giving 5, 11, 10, 9, 8,
			// 7, 6, 4, 3, 2.
			Configuration.Instance.SaveMRU ("/recent/5.cat");

			ConfigEntry mru = Configuration.Instance.GetConfig ("MRU_CATALOG");
			Assert.Equal ("/recent/5.cat", mru.ActualValue);
			Assert.Equal (new[] { 5, 11, 10, 9, 8, 7, 6, 4, 3, 2 }.Select (i => "/recent/" + i + ".cat"), mru.Options.Values);
		}
	}
}
