/*
 * Builds nested inspector windows that edit an object's public properties and fields through
 * reflection. Windowizer owns a list of WindowInfo. On each OnGUI it scales the GUI matrix to a
 * 640-unit-wide reference and draws every window. It then adds any child window requested by a
 * View button, drops windows closed with X, and restores the matrix. Each WindowInfo draws one
 * control per supported member type and writes the edited value straight back onto its target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Windowizer
{
	class WindowInfo
	{
		/// <summary>
		/// Shared by all windows, so each child gets a new id starting at 1; the root window is
		/// created with id 0.
		/// </summary>
		static int lastWindowId;
		object parent;
		int windowId;
		Rect windowRect = new Rect(20, 20, 250, 300);
		/// <summary>
		/// Holds a child window requested by a View button during WindowFunction until OnGUI hands
		/// it to the owner.
		/// </summary>
		WindowInfo newWindow;
		string name;
		public bool IsDead;
		Vector2 scrollPos;
		bool draggableWindow = true;

		public WindowInfo(object parent, string name, int id = 0, Rect? rect = null, bool draggableWindow = true)
		{
			this.parent = parent;
			windowId = id;
			this.name = name;

			if (rect.HasValue)
			{
				windowRect = rect.Value;
			}

			this.draggableWindow = draggableWindow;
		}

		public WindowInfo OnGUI()
		{
			windowRect = GUILayout.Window(windowId, windowRect, WindowFunction, name);
			
			var retVal = newWindow;
			// Clearing after the handover ensures the same child is added to the owner's list only
			// once.
			newWindow = null;
			
			return retVal;
		}
		void WindowFunction(int window)
		{
			var target = parent;

			GUILayout.BeginVertical();

			scrollPos = GUILayout.BeginScrollView(scrollPos);
			DrawFields(target);
			GUILayout.EndScrollView();

			if (GUILayout.Button("X"))
			{
				IsDead = true;
			}

			GUILayout.EndVertical();

			if(draggableWindow)
				GUI.DragWindow();
		}
		void DrawFields(object target)
		{
			var allFields = GetAllFieldInfo();

			foreach (var field in allFields)
			{
				// Members the adapter reports as unreadable are skipped.
				if (field.CanRead)
				{
					DrawField(field, target);
				}
			}
		}
		List<IFieldInfo> GetAllFieldInfo()
		{
			var allFields = new List<IFieldInfo>();

			// Properties are added first, so they are listed above fields in the window.
			AddAllPropertyInfo(allFields);
			AddAllFieldInfo(allFields);

			return allFields;
		}
		void AddAllFieldInfo(List<IFieldInfo> allFields)
		{
			// GetFields with no binding flags returns only public fields, both instance and
			// static.
			var fieldInfos = parent.GetType().GetFields();

			foreach (var info in fieldInfos)
			{
				allFields.Add(new FieldInfoAdapter(info));
			}
		}
		void AddAllPropertyInfo(List<IFieldInfo> allFields)
		{
			var propertyInfos = parent.GetType().GetProperties();

			foreach (var info in propertyInfos)
			{
				allFields.Add(new PropertyInfoAdapter(info));
			}
		}
		void DrawField(IFieldInfo field, object target)
		{
			Type fieldType = field.FieldType;

			GUILayout.BeginHorizontal("box");
			// Floats get their label inside DrawFloat, next to the current value.
			if (fieldType != typeof(float))
			{
				GUILayout.Label(field.Name);
			}

			if (fieldType == typeof(float))
			{
				DrawFloat(field, target);
			}
			else if (fieldType == typeof(string))
			{
				DrawString(field, target);
			}
			else if (fieldType == typeof(int))
			{
				DrawInt(field, target);
			}
			else if (fieldType == typeof(bool))
			{
				DrawBool(field, target);
			}
			else if (fieldType.IsClass)
			{
				DrawClass(field, target);
			}
			else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
			{
				var listType = fieldType.GetGenericArguments()[0];

				System.Type classType = typeof(List<>);
				Type combined = classType.MakeGenericType(listType);
				var newInstance = (System.Collections.IList)Activator.CreateInstance(combined);

				foreach (var s in newInstance)
				{
					GUILayout.Label((string)s);
				}
			}
			else if (fieldType == typeof(Color))
			{
				// Color is a struct, so it fails the IsClass test and reaches this branch.
				DrawColor(field, target);
			}
			
			GUILayout.EndHorizontal();
		}
		static void DrawString(IFieldInfo field, object target)
		{
			string currentValue = (string)field.GetValue(target);
			// TextField returns the text on every pass, so the value is written back even when it
			// has not changed.
			field.SetValue(target, GUILayout.TextField(currentValue, GUILayout.Width(100)));
		}
		static void DrawInt(IFieldInfo field, object target)
		{
			string currentValue = field.GetValue(target).ToString();

			string newValue = GUILayout.TextField(currentValue, GUILayout.Width(100));

			int newIntValue;
			// Text that does not parse, such as "12a", leaves the int unchanged, and the next pass
			// shows the stored value again.
			if (int.TryParse(newValue, out newIntValue))
			{
				field.SetValue(target, newIntValue);
			}
		}
		static void DrawBool(IFieldInfo field, object target)
		{
			field.SetValue(target, GUILayout.Toggle((bool)field.GetValue(target), string.Empty));
		}
		static void DrawFloat(IFieldInfo field, object target)
		{
			var value = field.GetValue(target);

			if (value != null)
			{
				GUILayout.BeginVertical();
				GUILayout.BeginHorizontal();
				GUILayout.Label(field.Name);
				GUILayout.Label(field.GetValue(target).ToString());
				GUILayout.EndHorizontal();

				float val = (float)field.GetValue(target);
				// A field marked Range(0, 5) gets a 0 to 5 slider; without the attribute, the
				// slider runs from -100 to 100.
				var range = GetFloatRange(field);
				val = GUILayout.HorizontalSlider(val, range.min, range.max);
				field.SetValue(target, val);

				GUILayout.EndVertical();
			}
		}
		static void DrawColor(IFieldInfo field, object target)
		{
			var value = field.GetValue(target);

			if (value != null)
			{
				GUILayout.BeginVertical();
				GUILayout.BeginHorizontal();
				GUILayout.Label(field.Name);
				GUILayout.Label(field.GetValue(target).ToString());
				GUILayout.EndHorizontal();

				Color col = (Color)field.GetValue(target);
				// Only red, green and blue get sliders, each from 0 to 1; alpha keeps its current
				// value.
				RangeAttribute range = new RangeAttribute(0, 1.0f);

				col.r = GUILayout.HorizontalSlider(col.r, range.min, range.max);
				col.g = GUILayout.HorizontalSlider(col.g, range.min, range.max);
				col.b = GUILayout.HorizontalSlider(col.b, range.min, range.max);
				

				// Color is a value type, so the edited copy must be set back for the change to
				// reach the target.
				field.SetValue(target, col);

				GUILayout.EndVertical();
			}
		}
		static RangeAttribute GetFloatRange(IFieldInfo field)
		{
			RangeAttribute retValue;

			var attributes = field.GetCustomAttributes(typeof(RangeAttribute), false);
			if (attributes.Length > 0)
			{
				retValue = (RangeAttribute)attributes[0];
			}
			else
			{
				retValue = new RangeAttribute(-100, 100);
			}

			return retValue;
		}

		void DrawClass(IFieldInfo field, object target)
		{
			var val = field.GetValue(target);

			if (val == null)
			{
				GUILayout.Label("(null)");
				if (GUILayout.Button("Instantiate"))
				{
					// Only a public parameterless constructor is used; without one, the button
					// does nothing.
					var ctor = field.FieldType.GetConstructor(new Type[0]);
					if (ctor != null)
					{
						field.SetValue(target, ctor.Invoke(null));
					}
				}
			}
			else
			{
				if (GUILayout.Button("View"))
				{
					// The child opens 50 units right and down from this window, so a parent at
					// (20, 20) gives (70, 70). It also inherits this window's draggable setting.
					var childRect = windowRect;
					childRect.position += new Vector2(50, 50);
					newWindow = new WindowInfo(val, field.Name, ++lastWindowId, childRect, draggableWindow);
				}
			}
		}
	}

	/// <summary>
	/// Reference screen width: on an 1280-pixel-wide screen, the scale is 2 on both x and y.
	/// </summary>
	static float originalWidth = 640f;

	public bool IsDead
	{
		get
		{
			// Becomes true only after the root window and every child window have been closed.
			return windows.Count == 0;
		}
	}

	List<WindowInfo> windows = new List<WindowInfo>();
	public Windowizer(object parent, string name, bool draggableWindow = true)
	{
		windows.Add(new WindowInfo(parent, name, 0, null, draggableWindow));
	}
	public void OnGUI()
	{
		// Hard coded 640 as the expected "normal" sized screen.
		// These constants represent how much we need to scale the drawing.
		Vector3 scale = new Vector3(Screen.width / originalWidth, Screen.width / originalWidth, 1);

		// We save the original matrix.
		Matrix4x4 originalGuiMatrix = GUI.matrix;
		// Apply the multiplication. Unity determines size of stuff by physical pixels.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

		// Children are gathered separately because windows cannot be changed while the foreach
		// enumerates it.
		List<WindowInfo> newWindows = new List<WindowInfo>();

		foreach (var info in windows)
		{
			var newWindow = info.OnGUI();

			if (newWindow != null)
			{
				newWindows.Add(newWindow);
			}
		}

		windows.AddRange(newWindows);
		// Windows close independently, so closing a parent leaves its open children on screen.
		windows.RemoveAll(w => w.IsDead);
		
		// Restore GUI matrix.
		GUI.matrix = originalGuiMatrix;
	}
}
