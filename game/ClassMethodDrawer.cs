/*
 * Uses reflection over an object's methods to collect those marked DebugFunctionAttribute into
 * MethodDrawers and those marked DebugStatusAttribute into StatusDrawers. OnGui then draws them
 * with IMGUI side by side: actions in a plain column, statuses in a boxed column.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// quick class for drawing things based on attributes
class ClassMethodDrawer {
	List<MethodDrawer> methods = new List<MethodDrawer>();
    List<StatusDrawer> statii = new List<StatusDrawer>();

    public ClassMethodDrawer( object o )
    {
        // GetMethods() lists only public methods, inherited ones included. A method gets one
        // drawer per matching attribute instance found.
        foreach( var mInfo in o.GetType().GetMethods() ){
            foreach( var dfaObj in mInfo.GetCustomAttributes( typeof(DebugFunctionAttribute), false ) ){
				methods.Add( new MethodDrawer( mInfo, o ) );
            }
            foreach( var dfaObj in mInfo.GetCustomAttributes( typeof( DebugStatusAttribute ), false ) ){
                statii.Add( new StatusDrawer( mInfo, o ) );
            }
        }
    }
    public void OnGui()
    {
        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();
        foreach( MethodDrawer md in methods )
            md.OnGui();
            GUILayout.EndVertical();

            GUILayout.BeginVertical("box");
            foreach( StatusDrawer m in statii )
                m.OnGui();
            GUILayout.EndVertical();

        GUILayout.EndHorizontal();
    }
}
