/*
 * Fills a Text component from localization keys in one of two modes. When there is no format base,
 * the keys are resolved and joined with a delimiter. When there is a format base, the resolved
 * texts are passed to string.Format as its arguments. Each setter replaces the stored key list and
 * re-renders immediately. Start renders the serialized key only if no setter has already produced
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Text;
using System.Collections.Generic;

public class LocalizedText : MonoBehaviour
{
	/// <summary>
	/// A null or empty value selects the joined mode, and any other value selects the formatted
	/// mode.
	/// </summary>
	private string _formattedBase;
	private string _delimiter;

	/// <summary>
	/// This flag stops Start from overwriting text that a setter applied before Start ran.
	/// </summary>
	private bool _textApplied;

	[SerializeField]
	private string _textKey = string.Empty;
	/// <summary>
	/// Stores each key with its format arguments. Null arguments mean the text is used as is,
	/// without string.Format.
	/// </summary>
	private List<Tuple<string, object[]>> _textKeyArgsPairList = new List<Tuple<string, object[]>>();
	private bool _enabled = true;

	private void Start()
	{
		if (!_textApplied)
		{
			SetText(_textKey);
			UpdateText();
		}
	}

	public void SetText(string textKey)
	{
		_formattedBase = string.Empty;
		_delimiter = string.Empty;
		_textKeyArgsPairList.Clear();
		_textKeyArgsPairList.Add(new Tuple<string, object[]>(textKey, null));

		UpdateText();
	}

	public void SetText(string textKey, params object[] args)
	{
		_formattedBase = string.Empty;
		_delimiter = string.Empty;
		_textKeyArgsPairList.Clear();
		_textKeyArgsPairList.Add(new Tuple<string, object[]>(textKey, args));

		UpdateText();
	}

	public void SetMultiText(string delimiter, params string[] textKeys)
	{
		_formattedBase = null;
		_delimiter = delimiter;
		_textKeyArgsPairList.Clear();
		foreach (string textKey in textKeys)
		{
			_textKeyArgsPairList.Add(new Tuple<string, object[]>(textKey, null));
		}

		UpdateText();
	}

	public void SetMultiText(string delimiter, Tuple<string, object[]>[] textData)
	{
		_formattedBase = null;
		_delimiter = delimiter;
		_textKeyArgsPairList.Clear();
		_textKeyArgsPairList.AddRange(textData);

		UpdateText();
	}

	public void SetFormattedMultiText(string formattedBase, params string[] textKeys)
	{
		_formattedBase = formattedBase;
		_delimiter = string.Empty;
		_textKeyArgsPairList.Clear();
		foreach (string textKey in textKeys)
		{
			_textKeyArgsPairList.Add(new Tuple<string, object[]>(textKey, null));
		}

		UpdateText();
	}

	public void SetFormattedMultiText(string formattedBase, Tuple<string, object[]>[] textData)
	{
		_formattedBase = formattedBase;
		_delimiter = string.Empty;
		_textKeyArgsPairList.Clear();
		_textKeyArgsPairList.AddRange(textData);

		UpdateText();
	}

	/// <summary>
	/// While the component is disabled, nothing is rendered and the text stays unapplied. For
	/// example, with the delimiter ", " the keys A and B render as "textA, textB". With the base
	/// "{0} / {1}", the same two keys fill the two placeholders.
	/// </summary>
	public void UpdateText()
	{
		if (!_enabled)
		{
			return;
		}
		if (string.IsNullOrEmpty(_formattedBase))
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < _textKeyArgsPairList.Count; i++)
			{
				var textKeyArgsPair = _textKeyArgsPairList[i];
				// An empty key still keeps its place and renders as an empty string, so the
				// delimiter positions and format indices stay aligned.
				if (!string.IsNullOrEmpty(textKeyArgsPair.Item1) && textKeyArgsPair.Item2 != null)
				{
					builder.Append(string.Format(TextHelper.GetText(textKeyArgsPair.Item1), textKeyArgsPair.Item2));
				}
				else if (!string.IsNullOrEmpty(textKeyArgsPair.Item1))
				{
					builder.Append(TextHelper.GetText(textKeyArgsPair.Item1));
				}
				else
				{
					builder.Append(string.Empty);
				}

				// The delimiter goes only between items, never after the last one.
				if (i < _textKeyArgsPairList.Count - 1)
				{
					builder.Append(_delimiter);
				}
			}

			gameObject.GetComponent<Text>().text = builder.ToString();
		}
		else
		{
			string[] textsFromKeys = new string[_textKeyArgsPairList.Count];
			for (int i = 0; i < _textKeyArgsPairList.Count; i++)
			{
				var textKeyArgsPair = _textKeyArgsPairList[i];
				if (!string.IsNullOrEmpty(textKeyArgsPair.Item1) && textKeyArgsPair.Item2 != null)
				{
					textsFromKeys[i] = string.Format(TextHelper.GetText(textKeyArgsPair.Item1), textKeyArgsPair.Item2);
				}
				else if (!string.IsNullOrEmpty(textKeyArgsPair.Item1))
				{
					textsFromKeys[i] = TextHelper.GetText(textKeyArgsPair.Item1);
				}
				else
				{
					textsFromKeys[i] = string.Empty;
				}
			}

			gameObject.GetComponent<Text>().text = string.Format(_formattedBase, textsFromKeys);
		}
		_textApplied = true;
	}


	/// <summary>
	/// Changing this flag does not re-render; the next UpdateText call uses the new value.
	/// </summary>
	public void SetEnabled(bool enabled)
	{
		_enabled = enabled;
	}
}
