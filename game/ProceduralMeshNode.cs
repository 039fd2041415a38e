using UnityEngine;

/// <summary>
/// Builds a plant from its FactoryDefinitionData: the model of the current growth stage, made a
/// child of this object, sized and turned by the plant's seed so the same seed always gives the
/// same plant.
/// </summary>
public class ProceduralMeshNode : MonoBehaviour
{
	public FactoryDefinitionData factoryDefinition;

	private int seed;
	private bool built;
	private FactoryStageDefinition.GrowthStage currentStage;
	private GameObject stageObject;

	/// <summary>
	/// Builds the plant for a seed in a stage; animate plays the growing sound.
	/// </summary>
	public void createFactory(int seed, FactoryStageDefinition.GrowthStage stage, bool animate)
	{
		this.seed = seed;
		BuildStage(stage, animate);
	}

	public void SetToDefault(bool animate, bool force)
	{
		SetStage(FactoryStageDefinition.GrowthStage.Default, animate, force);
	}

	public void SetToBaby(bool animate, bool force)
	{
		SetStage(FactoryStageDefinition.GrowthStage.Baby, animate, force);
	}

	public void SetToDormant(bool animate, bool force)
	{
		SetStage(FactoryStageDefinition.GrowthStage.Dormant, animate, force);
	}

	public void SetToAdult(bool animate, bool force)
	{
		SetStage(FactoryStageDefinition.GrowthStage.Adult, animate, force);
	}

	/// <summary>
	/// The plant is rebuilt only when its stage changes, unless forced.
	/// </summary>
	private void SetStage(FactoryStageDefinition.GrowthStage stage, bool animate, bool force)
	{
		if (!force && built && stage == currentStage && stageObject)
		{
			return;
		}
		BuildStage(stage, animate);
	}

	private void BuildStage(FactoryStageDefinition.GrowthStage stage, bool animate)
	{
		if (stageObject)
		{
			Destroy(stageObject);
		}

		FactoryStageDefinition definition = FindStage(stage);
		if (definition != null && definition.stagePrefab)
		{
			stageObject = Instantiate(definition.stagePrefab, transform);
		}
		else
		{
			stageObject = new GameObject();
			stageObject.transform.SetParent(transform, false);
		}
		stageObject.name = "Stage" + stage;
		stageObject.transform.localPosition = Vector3.zero;

		System.Random random = new System.Random(seed);
		float minScale = definition != null ? definition.minScale : 1f;
		float maxScale = definition != null ? definition.maxScale : 1f;
		stageObject.transform.localScale = Vector3.one * Mathf.Lerp(minScale, maxScale, (float)random.NextDouble());
		stageObject.transform.localRotation = Quaternion.Euler(0f, (float)random.NextDouble() * 360f, 0f);

		if (factoryDefinition && factoryDefinition.colliderRadius > 0f)
		{
			SphereCollider sphere = GetComponent<SphereCollider>();
			if (!sphere)
			{
				sphere = gameObject.AddComponent<SphereCollider>();
			}
			sphere.radius = factoryDefinition.colliderRadius;
		}

		if (animate && factoryDefinition && !string.IsNullOrEmpty(factoryDefinition.growAudioClipId) && AudioManager.Instance())
		{
			AudioManager.Instance().PlayAudioAtLocation(transform.position, factoryDefinition.growAudioClipId, -1);
		}

		currentStage = stage;
		built = true;
	}

	/// <summary>
	/// The stage's definition, else the Default one, else the first.
	/// </summary>
	private FactoryStageDefinition FindStage(FactoryStageDefinition.GrowthStage stage)
	{
		if (!factoryDefinition || factoryDefinition.factoryStageList == null || factoryDefinition.factoryStageList.Count == 0)
		{
			return null;
		}
		FactoryStageDefinition found = factoryDefinition.factoryStageList.Find(s => s.stage == stage);
		if (found == null)
		{
			found = factoryDefinition.factoryStageList.Find(s => s.stage == FactoryStageDefinition.GrowthStage.Default);
		}
		return found ?? factoryDefinition.factoryStageList[0];
	}
}
