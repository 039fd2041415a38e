using UnityEngine;
using LitJson;

/// <summary>
/// Decoration logic.
/// 
/// This class is a proof of concept. It is the simplest of implementations I've done so far. 
/// There is NO logic to do anything interesting. Don't share this code please.
/// 
/// Quick overview:
///
/// 2 things need to happen for Shrine functions to behave as needed, and this script only glues together the Shrine Behaviour script with the ShrineFunction's.
/// 
/// 1) Poco's. These are basically the description. Their job is to know how to save, load. Their live status shouldn't ever be used - they don't update  themselves!! REMEMBER this. DO NOT store any live node status
/// in a Poco.
/// 
/// 2) Nodes. They are nearly the same as a Poco, except for a couple key differences. - They know how to serialize, deserialize. - They "Hold" a state.  To reference again, nodes do NOT update each other. They will go out of sync eventually. 
/// -3) Nodes hold state by always being in sync with whatever the ShrineBehaviour says. Their only job is to know how to proxy communicate with whatever ShrineBehaviour has them attached.
///
/// This is a decoration node, see it's small INToSney contract below.
/// It knows how to talk with Decorations, but can't really do much else.
/// What that means is it has to be "Plugged in" to somewhere else to be useful.
/// </summary>
public class PocoDecorationShrineFunction : PocoShrineFunction
{
	public DecorationShrineFunctionData data;

	
	public PocoDecorationShrineFunction(PocoShrine parentShrine, DecorationShrineFunctionData data) : base(parentShrine)
	{
		this.data = data;
	}
	
	/// <summary>
	/// Deserialization constructor. This allows for the reconstruction of nodes from json.
	/// </summary>
	public PocoDecorationShrineFunction(PocoShrine parentShrine, PocoDecorationShrineFunction.StorageObject storageObject) : base(parentShrine)
	{
		// The stored name is used as a Resources path, so the asset must sit directly under a
		// Resources folder with that name.
		data = Resources.Load<DecorationShrineFunctionData>(storageObject.data);
	}
	
	/// <summary>
	/// This represents what to do per frame when this node is loaded and doing logic. 
	/// Here, we notice if we leveled up and if so, we call OnLevelUp.
	/// 
	/// Notice that this is very stable - we just manage our own logic, and then forget about it. This means all the
	/// level up stuff has be triggered from a dummy _someone_ or some method _somewhere_.
	/// </summary>
	public override void Update ()
	{
		// OnLevelUp runs on every frame that the flag reads true, so whatever sets the flag has to
		// clear it for a single call.
		if(OnLevelUpOccurred)
		{
			OnLevelUp(true);
		}
	}

	
	public override void HandleTouchTapOnRoot (GameObject whatWasActuallyTapped = null)
	{
		///See this? So boring. We really don't handle any user input - Decoration shrines sit there, but don't act any way yet.
	}

	/// Just returning the name of the shrine
	public override string GetShrineFunctionAsString ()
	{
		return "Decoration";
	}

	public override string GetDebugStatusText ()
	{
		return "a loverly decoration";
	}
	
	/// <summary>
	/// The callback birthday for when the shrine this functional node is attached to is visible. Do refreshes or visual kickstarting here for inits that can take time.
	/// </summary>
	public override void OnShow ()
	{
		// The check is left without a body, so showing the shrine has no visible effect for
		// decorations.
		if(Shrine.ShrineBehaviour)
		{
		}

	}
	
	/// <summary>
	/// Serialize this class to a string destination asked for by json. Do NOT use live refs, only things that are safe and don't reference anything. 
	/// If you see this error, you are doing it wrong.
	/// 
	/// UnityEngine.Object:GetInstanceID()
	/// Json.JsonMapper:Unpack(Json.JsonData) (at Assets/Scripts/Poco/Shrines/Json/JsonMapper.cs:514)
	/// Json.JsonMapper:Import(System.Type, Json.JsonData) (at Assets/Scripts/Poco/Shrines/Json/JsonMapper.cs:452)
	/// Json.JsonMapper:Import(Json.JsonData) (at Assets/Scripts/Poco/Shrines/Json/JsonMapper.cs:361)
	/// JsonMapper:ToObject(JsonData) (at Assets/Scripts/Poco/Shrines/Json/JsonMapper.cs:376)
	/// Json.JsonMapper:ToObject(String) (at Assets/Scripts/Poco/Shrines/Json/JsonMapper.cs:285)
	/// Json.JsonMapper:ToObject(String) (at Assets/Scripts/Poco/Shrines/Json/JsonMapper.cs:290)
	/// Poco.PocoDecorationShrineFunction:.ctor(Poco.PocoShrine, Poco.PocoDecorationShrineFunction/StorageObject) (at Assets/Scripts/Shrines/Shrine_Decoration.cs:33)
	/// Poco.PocoShrine:InitSubClasses(Poco.PocoShrineSchematic) (at Assets/Scripts/Poco/Shrines/Poco_Shrine.cs:324)
	/// Poco.PocoShrine:.ctor(Poco.PocoShrine/StorageObject) (at Assets/Scripts/Poco/Shrines/Poco_Shrine.cs:197)
	/// Poco.PocoShrineFactory:InstantiateFromIPoco(Poco.IPoco) (at Assets/Scripts/Poco/Factories/PocoShrineFactory.cs:65)
	/// Poco.PocoShrineFactory:InstantiateFromIPoco(Poco.IPoco) (at Assets/Scripts/Poco/Factories/PocoShrineFactory.cs:65)
	/// Poco.PocoShrineFactory:InstantiateFromIPoco(Poco.IPoco) (at Assets/Scripts/Poco/Factories/PocoShrineFactory.cs:65)
	/// PlayerBehavior:DeployMatrix(IPoco, UnityEngine.Vector3, Single) (at Assets/Scripts/players/PlayerBehaviors.cs:2450)
	/// PlayerBehavior:DeployNewShrine(IShrineSchematic) (at Assets/Scripts/players/PlayerBehaviors.cs:2435)
	/// PlayerBehavior:DetectOutsideUIClick() (at Assets/Scripts/players/PlayerBehaviors.cs:854)
	/// PlayerBehavior:CheckTouchEvent() (at Assets/Scripts/players/PlayerBehaviors.cs:754)
	/// PlayerBehavior:MouseFallbackTouchListener() (at Assets/Scripts/players/PlayerBehaviors.cs:711)
	/// PlayerBehavior:Update() (at Assets/Scripts/players/PlayerBehaviors.cs:174)
	/// </summary>
	public override string ToStorageString()
	{
		// Only the asset name is written, never the asset reference, so the JSON holds no live
		// Unity object. Loading needs the same name to resolve through Resources.Load.
		StorageObject storageObject = new StorageObject
		{
			data = data.name,
		};
		return JsonMapper.ToJson(storageObject);
	}

	/// <summary>
	/// This is the whole saved form of a decoration node. Any field added here has to be a plain
	/// value that JsonMapper can round-trip.
	/// </summary>
	public class StorageObject
	{
		/// <summary>
		/// Holds the DecorationShrineFunctionData asset name, which the deserialization constructor
		/// loads again.
		/// </summary>
		public string data;
	}
}
