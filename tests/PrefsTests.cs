/*
 * Values written through PrefsKeysMain and SimpleCrypt must read back unchanged after Setup runs
 * again, with SimpleCrypt not storing plain text under its key.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PrefsTests : Harness
    {
        [Fact]
        public void ValuesSavedThroughSimpleCryptReadBackAfterRestart()
        {
            Setup();
            PrefsKeysMain.setLaunchCnt(7);
            PrefsKeysMain.setTotalTimePlayed(12.5f);
            SimpleCrypt.SetString("name", "Tom the cat");
            Assert.NotEqual("Tom the cat", PlayerPrefs.GetString("name"));

            // A second Setup sits between writing and reading, so these values must survive it; an
            // absent key returns the supplied default.
            Setup();
            Assert.Equal(7, PrefsKeysMain.getLaunchCnt());
            Assert.Equal(12.5f, PrefsKeysMain.getTotalTimePlayed());
            Assert.Equal("Tom the cat", SimpleCrypt.GetString("name"));
            Assert.Equal("fallback", SimpleCrypt.GetString("missing", "fallback"));
        }
    }
}
