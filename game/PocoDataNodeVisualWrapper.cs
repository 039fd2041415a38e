using UnityEngine;

/// <summary>
/// The visuals of one quanta network node: its totem (the shrine's object), the quanta packet it
/// holds and the glow shown while a packet grows there. Packets pass from node to node with
/// CompleteQuantaTransfer.
/// </summary>
public class PocoDataNodeVisualWrapper
{
	public const string QUANTA_PREFAB = "PFB_Quanta";
	public const string QUANTA_GLOW_PREFAB = "PFB_QuantaGlow";

	private readonly PocoDataNode node;
	private GameObject quantaGlowGO;

	public PocoDataNodeVisualWrapper(PocoDataNode node)
	{
		this.node = node;
	}

	/// <summary>
	/// The shrine's object, or null while the shrine is not shown.
	/// </summary>
	public GameObject totemGO
	{
		get { return node.GameObject; }
	}

	public GameObject quantaGO { get; private set; }

	/// <summary>
	/// A new packet at the node's packet position, with its glow; a packet already there is
	/// replaced.
	/// </summary>
	public void CreateQuantaGO(float size)
	{
		DestroyDataPacket();
		quantaGO = Spawn(QUANTA_PREFAB, "Quanta");
		quantaGlowGO = Spawn(QUANTA_GLOW_PREFAB, "QuantaGlow");
		SetQuantaParticleSize(size);
	}

	public void SetQuantaParticleSize(float size)
	{
		if (!quantaGO)
		{
			return;
		}
		quantaGO.transform.localScale = Vector3.one * size;
		ParticleSystem particles = quantaGO.GetComponentInChildren<ParticleSystem>();
		if (particles)
		{
			particles.startSize = size;
		}
	}

	public void SetQuantaPosition(Vector3 position)
	{
		if (quantaGO)
		{
			quantaGO.transform.position = position;
		}
		if (quantaGlowGO)
		{
			quantaGlowGO.transform.position = position;
		}
	}

	public void DestroyQuantaGlow()
	{
		if (quantaGlowGO)
		{
			Object.Destroy(quantaGlowGO);
		}
		quantaGlowGO = null;
	}

	public void DestroyDataPacket()
	{
		if (quantaGO)
		{
			Object.Destroy(quantaGO);
		}
		quantaGO = null;
		DestroyQuantaGlow();
	}

	/// <summary>
	/// Hands this node's packet to dest, where it rests at dest's packet position.
	/// </summary>
	public void CompleteQuantaTransfer(PocoDataNode dest)
	{
		PocoDataNodeVisualWrapper destVisuals = dest.GetNodeVisuals();
		if (destVisuals == this)
		{
			return;
		}
		destVisuals.DestroyDataPacket();
		destVisuals.quantaGO = quantaGO;
		destVisuals.SetQuantaPosition(dest.IdealPacketPosition());
		quantaGO = null;
		DestroyQuantaGlow();
	}

	private GameObject Spawn(string prefabName, string fallbackName)
	{
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		Vector3 position = node.IdealPacketPosition();
		GameObject go = prefab ? Object.Instantiate(prefab, position, Quaternion.identity) : new GameObject(fallbackName);
		go.transform.position = position;
		return go;
	}
}
