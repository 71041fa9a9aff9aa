/*
 * Base behaviour that requires a Button component; subclasses supply Preform's body.
 */
using Assets.Scripts.Behaviours.UI.Framework;
using UnityEngine;

namespace Assets.Scripts.Other.UI
{
	[RequireComponent(typeof(Button))]
	public abstract class ButtonAction : MonoBehaviour
	{
		public ButtonEvent bEvent;

		public abstract void Preform();
	}
}
