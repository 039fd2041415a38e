/*
 * Asset describing one hero tile: its voxel values and dimensions, where and at what height it is
 * placed, how many are spawned, and flags for scatter, locking and dirty voxels. It holds only
 * fields, with defaults, for other code to read.
 */
using System;
using UnityEngine;

[System.Serializable]
public class HeroTileDefinitionData : ScriptableObject
{
	/// <summary>
	/// Voxel values as a flat int array rather than a multidimensional one.
	/// </summary>
	public int[]		tileVoxelData;

	[Header("Dimensions")]
	public Vector3		dataDimensions;
	[Space(15)]
	[Tooltip("The Tile Location on the Map to use as the center point.")]
	public Vector2		tileLocation; 
	[Tooltip("The Minimum distance from the Tile center point")]
	public int			voxelMinRange;
	[Tooltip("The Maximum distance from the Tile center point")]
	public int			voxelMaxRange;
	/// <summary>
	/// Minimum tolerance is on by default, maximum tolerance is off.
	/// </summary>
	public bool			voxelUseMinTolerance	= true;
	public float		voxelMinTolerance;
	public bool			voxelUseMaxTolerance;
	public float 		voxelMaxTolerance;

	[Tooltip("Should the Game scatter Flora")]
	public bool			scatterFlora;
	[Tooltip("Should the Game scatter Ruins")]
	public bool			scatterRuins;

	[Space(15)]
	[Tooltip("Should this Hero Tile always spawn")]
	public bool			essentialTile 			= true;
	[Tooltip("Check to place this tile at a specific Y voxel height")]
	public bool			useStaticY;
	[Tooltip("If UseStaticY is checked this value is used to place the tile")]
	public int			staticYHeight;
	[Tooltip("Place this many hero tiles")]
	public int			numberToSpawn			= 1;
	[Tooltip("Check to place this tile at the height of central voxel in the existing noise")]
	public bool			useCentralHeight;
	[Tooltip("Check to fill in any noise underneath this tile and make it solid")]
	public bool			fillBase				= true;
	/// <summary>
	/// useAverageHeight defaults to true, while useStaticY and useCentralHeight default to false;
	/// nothing here stops more than one height option being checked at once.
	/// </summary>
	[Tooltip("Check to place this tile at the average height of the existing noise")]
	public bool			useAverageHeight 		= true;
	[Tooltip("Check to leave any existing noise alone where the height of this tile is zero")]
	public bool			zeroHeightIsExistingNoise = true;
	[Tooltip("Lock the voxels even at zero height to mark them as not placeable")]
	public bool			lockEvenMyZeroHeightVoxels;
	[Tooltip("When this tile replaces voxels in the world, lock them so that nothing can replace them")]
	public bool			lockMyVoxels 			= true;

	[Tooltip("No Matter what this cannot be placed in dirty voxels")]
	public bool			notAllowedInAnyDirtyVoxels;

	/// <summary>
	/// Prefab is named by a string, not held as an object reference.
	/// </summary>
	public string		objectPrefabName;
}
