/*
 * Groups an asset type, its pending bundle load operation and the callback that receives the
 * loaded object.
 */
using UnityEngine;
using AssetBundles;
using System;

public class AssDef
{
	public Type mtype;
	public AssetBundleLoadAssetOperation operation;
	public Action<UnityEngine.Object> action;
	public AssDef() {
	}

	public AssDef(Type pType, AssetBundleLoadAssetOperation Op, Action<UnityEngine.Object> callAction) {
	    mtype = pType;
	    operation = Op;
	    action = callAction;
	}
}
