// Stand-in for the brainCloud client: anonymous sign-in with ids kept in PlayerPrefs, global properties read from a local JSON file, replies on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using BrainCloud;

public class BrainCloudWrapper : MonoBehaviour
{
    const string AnonymousKey = "brainCloud.anonymousId", ProfileKey = "brainCloud.profileId";
    static BrainCloudWrapper instance;
    static BrainCloudClient client;

    public static void Initialize() { GetInstance(); GetBC().initialized = true; }

    public static BrainCloudClient GetBC() => client ??= new BrainCloudClient();

    public static BrainCloudWrapper GetInstance()
    {
        if (instance == null)
        {
            var go = new GameObject("BrainCloudWrapper");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<BrainCloudWrapper>();
        }
        return instance;
    }

    public string GetStoredProfileId() => PlayerPrefs.GetString(ProfileKey, "");
    public string GetStoredAnonymousId() => PlayerPrefs.GetString(AnonymousKey, "");
    public void ResetStoredProfileId() => PlayerPrefs.SetString(ProfileKey, "");
    public void ResetStoredAnonymousId() => PlayerPrefs.SetString(AnonymousKey, "");

    // The setting GAME_BRAINCLOUD_AUTH_STATUS (default 200) is the status the service answers with.
    public void AuthenticateAnonymous(SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
    {
        Debug.Log("brainCloud: authenticate anonymous");
        if (GetStoredAnonymousId() == "") PlayerPrefs.SetString(AnonymousKey, Guid.NewGuid().ToString());
        BrainCloudClient bc = GetBC();
        int status = int.Parse(Host.Setting("GAME_BRAINCLOUD_AUTH_STATUS", "200"));
        if (status != 200)
        {
            bc.authenticated = false;
            bc.Fail(failure, status, status == 202 ? 40206 : 90001, "anonymous authentication refused", cbObject);
            return;
        }
        bc.Reply(() =>
        {
            bool newUser = GetStoredProfileId() == "";
            if (newUser) PlayerPrefs.SetString(ProfileKey, Guid.NewGuid().ToString());
            bc.authenticated = true;
            // The success JSON here holds only status, profileId and newUser, while the real
            // service returns much more profile data.
            success?.Invoke("{\"status\":200,\"data\":{\"profileId\":\"" + GetStoredProfileId() + "\",\"newUser\":\"" + (newUser ? "true" : "false") + "\"}}", cbObject);
        });
    }

    internal static void HostReset() { instance = null; client = null; }
}

namespace BrainCloud
{
    public delegate void SuccessCallback(string jsonResponse, object cbObject);
    public delegate void FailureCallback(int status, int reasonCode, string jsonError, object cbObject);

    public class BrainCloudClient
    {
        internal bool initialized, authenticated;

        public BrainCloudClient() { GlobalAppService = new BrainCloudGlobalApp(this); }

        public BrainCloudGlobalApp GlobalAppService { get; }
        /// <summary>
        /// Timeout settings are ignored in this stub, whereas the brainCloud client uses them for
        /// its requests.
        /// </summary>
        public void SetAuthenticationPacketTimeout(int timeoutSecs) { }
        public void SetPacketTimeouts(List<int> timeouts) { }
        public bool IsInitialized() => initialized;
        public bool IsAuthenticated() => authenticated;

        /// <summary>
        /// Every reply, success or failure, is delivered on the next frame here. The real client
        /// delivers it once the server answers and its callbacks are processed.
        /// </summary>
        internal void Reply(Action reply) => Host.NextFrame(reply);

        internal void Fail(FailureCallback failure, int status, int reasonCode, string message, object cbObject)
        {
            string json = "{\"status\":" + status + ",\"reason_code\":" + reasonCode + ",\"status_message\":" + JsonSerializer.Serialize(message) + "}";
            Reply(() => failure?.Invoke(status, reasonCode, json, cbObject));
        }
    }

    public class BrainCloudGlobalApp
    {
        readonly BrainCloudClient client;
        internal BrainCloudGlobalApp(BrainCloudClient client) { this.client = client; }

        // Answers with the JSON file named by the setting GAME_BRAINCLOUD_PROPERTIES ({"data": {"NAME": {"value": ...}}}).
        public void ReadProperties(SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            Debug.Log("brainCloud: read properties");
            if (!client.authenticated) { client.Fail(failure, 403, 40304, "not authenticated", cbObject); return; }
            string path = Host.Setting("GAME_BRAINCLOUD_PROPERTIES", "");
            if (path == "" || !File.Exists(path)) { client.Fail(failure, 400, 40001, "no global properties", cbObject); return; }
            string text = File.ReadAllText(path);
            try
            {
                using var doc = JsonDocument.Parse(text);
                JsonElement root = doc.RootElement;
                if (root.ValueKind != JsonValueKind.Object) throw new JsonException("not an object");
                if (!root.TryGetProperty("status", out _))
                    text = "{\"status\":200,\"data\":" + (root.TryGetProperty("data", out var data) ? data.GetRawText() : text) + "}";
            }
            catch (JsonException e) { client.Fail(failure, 400, 40001, "bad global properties: " + e.Message, cbObject); return; }
            client.Reply(() => success?.Invoke(text, cbObject));
        }
    }
}
