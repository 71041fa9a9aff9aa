/*
 * An Exception subclass that only passes its message to the base constructor.
 */
using Assets.Scripts.Other.Application.Logging;
using System;
using UnityEngine;

namespace Assets.Scripts.Other.Application.Logging {
	internal class ParseException : Exception {
		public ParseException(string msg) : base(msg) { }
	}
}
