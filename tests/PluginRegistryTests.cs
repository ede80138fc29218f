/*
 * Checks PluginRegistry against the store file. Loading fails without the file, and each path may
 * be registered once. Passwords are encrypted on disk but returned decrypted. A change that cannot
 * be written throws and leaves the registry as it was.
 */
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
			// Deleting the file makes loading fail; writing the empty list back makes it succeed
			// with no entries.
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
			// A second entry for the same path throws, and the check below shows the first entry
			// stays the only one.
			Assert.Throws<Exception>(() => Registry.RegisterPluginMeta(second));

			string xml = File.ReadAllText(StorePath);
			Assert.DoesNotContain("secret-pw", xml);
			// The element name is matched exactly as the registry writes it.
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

			// Registering another path rewrites the store, and the plain password must still be
			// absent, so the decrypted results read above do not leak back to disk.
			Registry.RegisterPluginMeta(new PluginMetadata { Path = "other.dll" });
			Assert.DoesNotContain("secret-pw", File.ReadAllText(StorePath));
		}

		[Fact]
		public void UpdatePluginMeta_ChangesOnlyRegisteredEntry()
		{
			PluginMetadata meta = Register("secret-pw");
			meta.IP = "10.0.0.9";
			meta.Password = "new-pw";
			// Writes the changed IP and new password; the reload from disk below proves both were
			// stored.
			Registry.UpdatePluginMeta(meta);
			Assert.Throws<Exception>(() => Registry.UpdatePluginMeta(new PluginMetadata { Path = "unknown.dll" }));

			Assert.True(Registry.LoadPluginMetadata());
			PluginMetadata read = Assert.Single(Registry.GetRegisteredPluginMetas());
			Assert.Equal("10.0.0.9", read.IP);
			Assert.Equal("new-pw", read.Password);
		}

		[Fact]
		public void UnRegisterPluginMeta_RemovesEntryFromStore()
		{
			Register("secret-pw");
			// Removing a path that was never registered throws.
			Assert.Throws<Exception>(() => Registry.UnRegisterPluginMeta("unknown.dll"));
			Registry.UnRegisterPluginMeta(Plugin.Path);

			Assert.True(Registry.LoadPluginMetadata());
			Assert.Empty(Registry.GetRegisteredPluginMetas());
		}

		[Fact]
		public void Changes_FailAndAreUndoneWhenStoreCannotBeWritten()
		{
			Register("secret-pw");
			PluginMetadata meta = Registry.GetRegisteredPluginMeta(Plugin.Path);
			File.Delete(StorePath);
			// A directory at the store's path makes every write of the file fail.
			Directory.CreateDirectory(StorePath);
			try
			{
				meta.IP = "10.0.0.9";
				Assert.Throws<Exception>(() => Registry.UpdatePluginMeta(meta));
				Assert.Throws<Exception>(() => Registry.UnRegisterPluginMeta(Plugin.Path));
				Assert.Throws<Exception>(() => Registry.RegisterPluginMeta(new PluginMetadata { Path = "other.dll" }));
				// After all three failed changes, the single entry still has its original IP.
				Assert.Equal("127.0.0.1", Assert.Single(Registry.GetRegisteredPluginMetas()).IP);
			}
			finally
			{
				// Removes the directory so later tests can write the store file again.
				Directory.Delete(StorePath);
			}
		}
	}
}
