using System;
using System.IO;
using Xunit;

namespace Alredor.Ssm.Core.Runtime.ExtensionManager.Tests
{
	public class PluginRegistryTests : HostTest
	{
		[Fact]
		public void LoadPluginMetadata_RefusesMissingStore()
		{
			File.Delete(StorePath);
			Assert.False(Registry.LoadPluginMetadata());
			File.WriteAllText(StorePath, EmptyStore);
			Assert.True(Registry.LoadPluginMetadata());
			Assert.Empty(Registry.GetRegisteredPluginMetas());
		}

		[Fact]
		public void RegisterPluginMeta_StoresPasswordEncryptedAndRefusesSecondEntry()
		{
			Register("secret-pw");
			PluginMetadata second = new PluginMetadata { Path = Plugin.Path, ID = "other" };
			Registry.RegisterPluginMeta(second);

			string xml = File.ReadAllText(StorePath);
			Assert.DoesNotContain("secret-pw", xml);
			Assert.Contains("<EncrypedPassword>", xml);
			Assert.Equal("operator", Assert.Single(Registry.GetRegisteredPluginMetas()).ID);
		}

		[Fact]
		public void GetRegisteredPluginMetas_DecryptsCopiesAndLeavesStoreEncrypted()
		{
			Register("secret-pw");
			Assert.Equal("secret-pw", Assert.Single(Registry.GetRegisteredPluginMetas()).Password);
			Assert.Equal("secret-pw", Registry.GetRegisteredPluginMeta(Plugin.Path).Password);
			Assert.Null(Registry.GetRegisteredPluginMeta("unknown.dll"));

			Registry.RegisterPluginMeta(new PluginMetadata { Path = "other.dll" });
			Assert.DoesNotContain("secret-pw", File.ReadAllText(StorePath));
		}

		[Fact]
		public void UpdatePluginMeta_ChangesOnlyRegisteredEntry()
		{
			PluginMetadata meta = Register("secret-pw");
			meta.IP = "10.0.0.9";
			meta.Password = "new-pw";
			Registry.UpdatePluginMeta(meta);
			Registry.UpdatePluginMeta(new PluginMetadata { Path = "unknown.dll" });

			Assert.True(Registry.LoadPluginMetadata());
			PluginMetadata read = Assert.Single(Registry.GetRegisteredPluginMetas());
			Assert.Equal("10.0.0.9", read.IP);
			Assert.Equal("new-pw", read.Password);
		}

		[Fact]
		public void UnRegisterPluginMeta_RemovesEntryFromStore()
		{
			Register("secret-pw");
			Registry.UnRegisterPluginMeta("unknown.dll");
			Registry.UnRegisterPluginMeta(Plugin.Path);

			Assert.True(Registry.LoadPluginMetadata());
			Assert.Empty(Registry.GetRegisteredPluginMetas());
		}
	}
}
