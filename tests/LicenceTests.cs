using System;
using System.IO;
using System.Text;
using Aspose.Cells;
using Packets;
using Xunit;

namespace Cells.Tests
{
	public class LicenceTests
	{
		private const string MadeUpLicence = "<License><Data><LicensedTo>Someone</LicensedTo></Data><Signature>c2lnbmF0dXJl</Signature></License>";

		[Fact]
		public void SetLicenseRejectsNullNameAndStream()
		{
			License license = new License();
			Assert.Equal("licenseName", Assert.Throws<ArgumentNullException>(() => license.SetLicense((string)null)).ParamName);
			Assert.Equal("stream", Assert.Throws<ArgumentNullException>(() => license.SetLicense((Stream)null)).ParamName);
		}

		[Fact]
		public void SetLicenseWithUnknownNameThrowsFileNotFound()
		{
			License license = new License();
			Assert.Throws<FileNotFoundException>(() => license.SetLicense("no-such-licence.lic"));
		}

		[Fact]
		public void SetLicenseReadsANamedFileAndRefusesIt()
		{
			string path = Path.Combine(Path.GetTempPath(), "made-up-" + Guid.NewGuid().ToString("N") + ".lic");
			File.WriteAllText(path, MadeUpLicence);
			try
			{
				Assert.Throws<InvalidOperationException>(() => new License().SetLicense(path));
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Theory]
		[InlineData(MadeUpLicence)]
		[InlineData("<License><Data>x</Data></License>")]
		[InlineData("not a licence")]
		public void MadeUpLicenceIsRefusedAndTrialStays(string text)
		{
			License license = new License();
			Assert.Throws<InvalidOperationException>(() => license.SetLicense(new MemoryStream(Encoding.UTF8.GetBytes(text))));
			// The buffer size is 256 only for profile 128 with the trial off.
			int profile = StaticConfig.GetProfile();
			StaticConfig.SetProfile(128);
			try
			{
				Assert.Equal(4096, StaticConfig.GetBufferSize());
			}
			finally
			{
				StaticConfig.SetProfile(profile);
			}
		}
	}
}
