using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// An struct to hold the result of a javascript message triggered "close" function. 
/// Message can be accessed by the OnReceivedMessage event in a UniWebView component.
/// </summary>
public struct UniWebViewMessage
{
	
	/// <summary>
	/// Inits a UniWebViewMessage with a raw url message.
	/// </summary>
    public UniWebViewMessage(string rawMessage) : this() {
        this.rawMessage = rawMessage;
        string[] scheme = rawMessage.Split(new string[]{"://"},StringSplitOptions.None);
        if (scheme.Length >= 2) {
            this.scheme = scheme[0]; // URL scheme. ("uniwebview")
            string full = String.Empty;
            for (int i = 1; i < scheme.Length; i++) {
                full += scheme[i];
            }
            // Only the part between the first and second "?" is parsed. In "p?x=1?y=2", the y=2
            // pair is dropped.
            string[] path = full.Split("?"[0]);
            this.path = path[0];
            args = new Dictionary<string, string>();
            if (path.Length > 1) {
                string[] messages = path[1].Split("&"[0]);
                foreach(string message in messages) {
                    // Pairs without "=" are skipped and a repeated key keeps its last value. Only
                    // values are unescaped, and "k=a=b" stores "a".
                    string[] query = message.Split("="[0]);
                    if (query.Length > 1) {
                        args[query[0]] = WWW.UnEscapeURL(query[1]);
                    }                   
                }
            }
        } else {
            // Without "://", scheme, path and args stay null.
            Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
        }
    }
	
	/// <summary>
	/// The raw url message reported by UniWebView.
	/// </summary>
	/// <value>
	/// The raw message.
	/// </value>
    public string rawMessage { get; private set; }
	
	/// <summary>
	/// The url scheme of a UniWebView message. It is what you defined in Inspector panel.
	/// </summary>
	/// <value>
	/// The scheme.
	/// </value>
    public string scheme { get; private set; }
	
	/// <summary>
	/// The path of a UniWebView message.
	/// </summary>
	/// <value>
	/// The path.
	/// </value>
    public string path { get; private set; }
	
	/// <summary>
	/// The arguments of a UniWebView message.
	/// </summary>
	/// <value>
	/// The arguments. In a dictionary.
	/// </value>
    public Dictionary<string,string> args { get; private set; }
}
