using UnityEngine;

/// <summary>
/// The meteor lying in the crater after its comet lands. Each tap cracks it; the tap that makes
/// hitsToBreak breaks it open: its chunks (the children with a MeteorChunkLife) fly off as debris
/// that shrinks away, and its Owner crater lets the loot out.
/// </summary>
public class BreakableMeteor : MonoBehaviour
{
	public int hitsToBreak = 3;
	public MeteorChunkData chunkData;

	public Color regularColor = new Color(0.55f, 0.45f, 0.4f, 1f);
	public Color superColor = new Color(0.95f, 0.75f, 0.2f, 1f);
	public Color searchColor = new Color(0.4f, 0.6f, 0.9f, 1f);

	[HideInInspector]
	public CapsuleDispenserFunction Owner;
	[HideInInspector]
	public MeteorTypes meteorType;

	private int hitsTaken;
	private bool broken;

	/// <summary>
	/// Tints every renderer of the meteor with the colour of its type.
	/// </summary>
	public void SetMeteorColor()
	{
		Color color = regularColor;
		if (meteorType == MeteorTypes.SUPER)
		{
			color = superColor;
		}
		else if (meteorType == MeteorTypes.SEARCH)
		{
			color = searchColor;
		}

		foreach (Renderer meteorRenderer in GetComponentsInChildren<Renderer>())
		{
			Material material = meteorRenderer.material;
			if (material)
			{
				material.color = color;
			}
		}
	}

	// The tap reaches the root whichever of the meteor's colliders was hit.
	public void HandleTouchTapOnRoot(GameObject whatWasActuallyTapped)
	{
		if (broken)
		{
			return;
		}

		hitsTaken++;
		if (hitsTaken >= hitsToBreak)
		{
			BreakOpen();
		}
	}

	private void BreakOpen()
	{
		broken = true;
		Vector3 centre = transform.position;

		foreach (MeteorChunkLife chunk in GetComponentsInChildren<MeteorChunkLife>())
		{
			chunk.transform.parent = null;
			Renderer chunkRenderer = chunk.GetComponent<Renderer>();
			if (chunkRenderer)
			{
				// the tinted copy made by SetMeteorColor goes with the chunk
				chunk.materialToDestroy = chunkRenderer.material;
			}
			if (chunkData)
			{
				chunk.ChunkData = chunkData;
				Rigidbody body = chunk.GetComponent<Rigidbody>();
				if (body)
				{
					body.isKinematic = false;
					body.AddExplosionForce(chunkData.explosionForce, centre, chunkData.explosionRadius, chunkData.upwardForce, ForceMode.Impulse);
				}
				chunk.DecideGravity();
				chunk.StartDespawnProcess();
			}
			else
			{
				Destroy(chunk.gameObject);
			}
		}

		if (Owner != null)
		{
			Owner.MeteorBrokenOpen(centre, meteorType);
		}
		Destroy(gameObject);
	}
}
