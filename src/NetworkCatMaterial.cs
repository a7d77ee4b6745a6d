/*
 * Keeps one player's cat material in step across clients. On Awake it adds itself to the
 * PhotonView's observed components, so OnPhotonSerializeView streams the material id, and in Start
 * it registers with the scene's NetworkCatMaterialManager. The owning client then asks that
 * manager for a free material. The chosen id arrives through setMaterial, only the owner applies
 * it, and the stream then carries it to the other copies.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class NetworkCatMaterial : Photon.PunBehaviour {

    public Renderer renderer;
	public int materialID = -1;

    private PhotonView photonView;
    private NetworkCatMaterialManager networkCatMaterialManager;

    private void Awake()
    {  
        photonView = base.photonView;
        // Adding only when absent keeps the view from serializing this component twice.
        if (photonView.ObservedComponents.IndexOf(this) < 0)
        {
            photonView.ObservedComponents.Add(this);
        }

        networkCatMaterialManager = FindObjectOfType<NetworkCatMaterialManager>();
    }

    private void Start()
    {
        networkCatMaterialManager.RegisterCatMaterialScript(this);
        if (photonView.isMine)
        {
            networkCatMaterialManager.RequestMaterial(photonView.ownerId);
        }
    }

    private void OnDestroy()
    {
        networkCatMaterialManager.UnregisterCatMaterialScript(this);
    }

    public void NetworkSetMaterial(int materialID)
    {
        photonView.RPC("setMaterial", PhotonTargets.All, materialID);
    }


    [PunRPC]
    private void setMaterial(int materialID)
    {
        if (photonView.isMine)
        {
            MaterialID = materialID;
        }
    }

    /// <summary>
    /// An id the manager can't resolve (null material) leaves both material and id unchanged; an
    /// equal value is skipped, so the renderer is not reassigned on every stream update.
    /// </summary>
    public int MaterialID
	{
		get { return materialID; }
		set {
			if (materialID != value)
			{
				Material material = networkCatMaterialManager.GetMaterialByID(value);
				if (material == null)
				{
					return;
				}
				renderer.material = material;
				materialID = value;
			}
		}
	}

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting) {
			stream.SendNext(MaterialID);
		} else {
			object received = stream.ReceiveNext();
			// Payloads that are not ints are ignored.
			if (received is int)
			{
				MaterialID = (int) received;
			}
		}
    }
}
