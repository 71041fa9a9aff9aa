/*
 * Builds an exception whose message lists, as quoted key and value pairs, the arguments a property
 * type expects next to the arguments it was given, followed by an extra message.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Other.Spells.Property
{
	public class InvalidPropertyDefinitionException : Exception
	{
		public InvalidPropertyDefinitionException(PropertyName p, Dictionary<string, string> expected, Dictionary<string, string> given, string extraMessage) : base(CompressToMessage(p, expected, given, extraMessage))
		{
			
		}

		private static string CompressToMessage(PropertyName p, Dictionary<string, string> expected, Dictionary<string, string> given, string extraMessage)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder ();

			foreach (KeyValuePair<string, string> keyAndValue in expected)
			{
				builder.Append ("'" + keyAndValue.Key + "'='" + keyAndValue.Value + "' ");
			}

			string expect = builder.ToString ();
			// Emptying the builder lets the same instance collect the given pairs. Each pair ends
			// with a space, as in 'volume'='float' .
			builder.Remove (0, builder.Length);

			foreach (KeyValuePair<string, string> keyAndValue in given)
			{
				builder.Append ("'" + keyAndValue.Key + "'='" + keyAndValue.Value + "' ");
			}

			string givenText = builder.ToString ();

			return p.ToString () + " - Expected: " + expect + " given: " + givenText + " - Extra message: " + extraMessage;
		}
	}
}
