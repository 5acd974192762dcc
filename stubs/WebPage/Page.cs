// Stand-in for the web page that embeds the game's player: answers the player's calls into the page's JavaScript.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WebPage
{
	/// <summary>The page the web player runs in: its init variables, its analytics tracker and its Facebook SDK.</summary>
	public sealed class Page
	{
		/// <summary>The page's init variables, as the query it sends to the player ("language=us&amp;...").</summary>
		public string parameters = "language=us";

		/// <summary>The page's Facebook SDK; null: the page has none and Facebook calls go unanswered.</summary>
		public FacebookSdk facebook;

		/// <summary>Puts this page behind Application.ExternalCall and ExternalEval.</summary>
		public void Attach()
		{
			EngineHost.externalCall = Call;
			EngineHost.externalEval = Eval;
		}

		void Call(string function, object[] args)
		{
			switch (function)
			{
				case "sendInitVariables":
					// sendInitVariables(objectName, methodName): the page answers through the player's SendMessage.
					Console.WriteLine("[page] sendInitVariables -> " + args[0] + "." + args[1] + "(\"" + parameters + "\")");
					EngineHost.SendMessageFromPage((string)args[0], (string)args[1], parameters);
					break;
				default:
					if (facebook != null && facebook.Answer(function, args))
						break;
					Console.WriteLine("[page] unknown call " + function + "(" + string.Join(", ", args) + ")");
					break;
			}
		}

		/// <summary>What the page's analytics tracker received, in order (the arguments of googleTracker.push).</summary>
		public readonly List<string> tracked = new List<string>();

		void Eval(string script)
		{
			const string push = "googleTracker.push(";
			int start = script.IndexOf(push, StringComparison.Ordinal);
			// The pushed array ends at the last "])" (the script goes on with "; })();").
			int end = script.LastIndexOf("])", StringComparison.Ordinal) + 1;
			if (start >= 0 && end > start)
			{
				string args = script.Substring(start + push.Length, end - start - push.Length);
				tracked.Add(args);
				Console.WriteLine("[page] googleTracker.push " + args);
			}
			else
				Console.WriteLine("[page] eval " + script);
		}
	}
}
