/*
 * Hands out cat materials so that players get different ones. Each NetworkCatMaterial registers
 * itself here. When an owner calls RequestMaterial the RPC reaches all clients, but only the
 * client owning this manager's view acts on it. That client picks an index into CatMaterials that
 * no registered cat holds and sends it to the requesting player's component through
 * NetworkSetMaterial.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(PhotonView))]
public class NetworkCatMaterialManager : Photon.PunBehaviour {

    private PhotonView photonView;
    private NetworkPlayerList playerList;

    public List<Material> CatMaterials = new List<Material>();

    private List<NetworkCatMaterial> networkCatMaterials = new List<NetworkCatMaterial>();

    private void Awake()
    {
        photonView = base.photonView;
        playerList = FindObjectOfType<NetworkPlayerList>();
    }

    public void RegisterCatMaterialScript(NetworkCatMaterial script)
    {
        networkCatMaterials.Add(script);
    }

    public void UnregisterCatMaterialScript(NetworkCatMaterial script)
    {
        networkCatMaterials.Remove(script);
    }

    public void RequestMaterial(int playerID)
    {
        photonView.RPC("requestMaterial", PhotonTargets.All, playerID);
    }

    [PunRPC]
    private void requestMaterial(int playerID)
    {
        // Only the manager's owner assigns, so each request gets one decision.
        if (!photonView.isMine) return;

        // Candidates are every index into CatMaterials; e.g. with four materials and cats holding
        // 0 and 2, the pick is between 1 and 3. A cat still at -1 removes nothing.
        List<int> materialsID = new List<int>();
        for (int i = 0; i < CatMaterials.Count; i++)
        {
            materialsID.Add(i);
        }

        foreach (NetworkCatMaterial mat in networkCatMaterials)
        {
            materialsID.Remove(mat.MaterialID);
        }    


        // When every skin is taken, the player keeps the current material. This copy takes the id at
        // once, so a second request before the owner's copy sends it back does not get the same skin.
        if (materialsID.Count > 0)
        {
            // Finds the requesting player's component by Photon owner id.
            NetworkCatMaterial cat = playerList.GetNetworkPlayerByID(playerID).GetComponent<NetworkCatMaterial>();
            cat.MaterialID = materialsID[Random.Range(0, materialsID.Count)];
            cat.NetworkSetMaterial(cat.MaterialID);
        }
    }

    public Material GetMaterialByID(int id)
    {
        // Out-of-range ids, including the default -1, give null, which MaterialID treats as "leave
        // unchanged".
        if (id < 0 || id >= CatMaterials.Count)
        {
            return null;
        }
        return CatMaterials[id];
    }
}
