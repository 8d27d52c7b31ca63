using UnityEngine;
using System;


namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// Base for NGUI-driven widgets: forwards click, press and drag messages to listeners and
	/// leaves visuals to subclasses. ExecuteInEditMode makes Start, and so Init, run in the editor
	/// too.
	/// </summary>
	[ExecuteInEditMode]
	public abstract class TallenorUIWidget<T> : MonoBehaviour where T : TallenorUIWidgetData
	{
		public bool pixelSnap = true;
		public T contentData;

		public Action<TallenorUIWidget<T>> onWidgetClicked;
		public Action<TallenorUIWidget<T>, bool> onWidgetPressed;
		public Action<TallenorUIWidget<T>> onWidgetDragStart;
		public Action<TallenorUIWidget<T>, Vector2> onWidgetDrag;
		public Action<TallenorUIWidget<T>> onWidgetDragEnd;


		#region Abstract
		public abstract bool Pressed
		{
			get;
			set;
		}

		public abstract int Depth
		{
			get;
			set;
		}
		#endregion



		#region Call Back Functions
		private void Start()
		{
			// Subclass setup runs once, on Start.
			Init();
		}

		private void OnDestroy()
		{
			Clean();
		}

		/// <summary>
		/// Raises the click event.
		/// </summary>
		protected virtual void OnClick()
		{
			if(onWidgetClicked != null) onWidgetClicked(this);
		}

		/// <summary>
		/// Raises the drag start event.
		/// </summary>
		protected virtual void OnDragStart()
		{
			if(onWidgetDragStart != null) onWidgetDragStart(this);
		}

		/// <summary>
		/// Raises the drag event.
		/// </summary>
		/// <param name="pDelta">P delta.</param>
		protected virtual void OnDrag(Vector2 pDelta)
		{
			if(onWidgetDrag != null) onWidgetDrag(this, pDelta);
		}

		/// <summary>
		/// Raises the drag end event.
		/// </summary>
		protected virtual void OnDragEnd()
		{
			if(onWidgetDragEnd != null) onWidgetDragEnd(this);
		}

		/// <summary>
		/// Raises the press event.
		/// </summary>
		/// <param name="isDown">Is down.</param>
		protected virtual void OnPress(bool isDown)
		{
			// A press listener takes over the pressed look. With a click listener but no press
			// listener the look never changes; only with neither does the widget set Pressed
			// itself.
			if(onWidgetPressed != null)
			{
				onWidgetPressed(this, isDown);
			}
			else if(onWidgetClicked == null)
			{
				Pressed = isDown;
			}
		}
		#endregion



		#region Custom Methods
		protected virtual void Init()
		{
		}

		protected virtual void Clean()
		{
		}
		#endregion
	}
}
