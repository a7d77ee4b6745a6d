using UnityEngine;
using Xunit;

namespace Tests
{
    public class MultiplayerTests : Harness
    {
        [Fact]
        public void LobbyReportsEachClickAndHandsQuickPlayOrTheCustomRoomToTheLevel()
        {
            Start("Multiplayer");
            Run("click CustomGameButton OnClick", "type RoomNameInput abc", "click Private OnClick", "click BackButton OnClick");
            Assert.True(Logged("GoogleAnalytics event buttons/CustomGame/") && Logged("GoogleAnalytics event buttons/BackButtonCustomGame/"));
            Assert.Null(GameObject.Find("CustomGamePanel"));
            Run("click CustomGameButton OnClick", "click CreateGameButton OnClick");
            Assert.True(Logged("GoogleAnalytics event buttons/CreateCustomGameFirst/abc/1") && Logged("/Private/1"));
            Assert.Equal(Example.Scenes.Level, Application.loadedLevelName);
            Assert.True(RoomConnectionHandler.Create && RoomConnectionHandler.Private && RoomConnectionHandler.TimeChallenge);
            Assert.Equal("abc", RoomConnectionHandler.RoomName);

            Start("Multiplayer");
            Run("click CustomGameButton OnClick", "type RoomNameInput abc", "click JoinGameButton OnClick");
            Assert.True(Logged("GoogleAnalytics event buttons/JoinCustomGameFirst/abc/1"));
            Assert.False(RoomConnectionHandler.Create);
            Assert.Equal("abc", RoomConnectionHandler.RoomName);

            Start("Multiplayer");
            Run("click QuickPlayButton OnClick");
            Assert.True(Logged("GoogleAnalytics event buttons/QuickPlay/"));
            Assert.True(RoomConnectionHandler.TimeChallenge && !RoomConnectionHandler.Create && !RoomConnectionHandler.Private);
            Assert.Equal("", RoomConnectionHandler.RoomName);
            Assert.Equal(Example.Scenes.Level, Application.loadedLevelName);

            Start("Multiplayer");
            Run("click BackButton OnClick");
            Assert.True(Logged("GoogleAnalytics event buttons/BackButtonMultiplayerScene/"));
            Assert.Equal("Menu", Application.loadedLevelName);
        }
    }
}
