/*
 * Stacks short on-screen text messages, newest at the base position, each cloned from a template.
 * Adding a message pushes older ones up and pulses the new one. Once the pulse ends, a delayed
 * fade starts that destroys the message and drops it from activeMessages.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;
using TMPro;

public class ScreenMessageEffect : BanditsSceneSingleton<ScreenMessageEffect> {
	private const float PositionDeltaY = 15f;
	
	[SerializeField]
	private TextMeshPro labelTemplate;
	
	private TextMeshPro currentMessage;
	private List<TextMeshPro> activeMessages = new List<TextMeshPro>();
	
	private Sequence blurpSequence;
	
	public void AddNormalMessage(string messageText) {
		// The colour is set on the template itself, so the clone made in AddMessage inherits it,
		// and later messages keep it until it is changed.
		labelTemplate.color = Color.white;
		AddMessage(messageText);
	}
	
	public void AddErrorMessage(string messageText) {
		labelTemplate.color = Color.red;
		AddMessage(messageText);
	}
	
	private void AddMessage(string messageText) {
		// A message still pulsing is cut short: its pulse is killed, its scale restored, and its
		// fade started now.
		if (blurpSequence != null) {
			blurpSequence.Kill();
			currentMessage.transform.localScale = Vector3.one;
			FadeOutMessage(currentMessage);
		}

		for (int i = 0; i < activeMessages.Count; ++i) {
			HOTween.Kill(activeMessages[i].transform);
			// Index 0 is the newest, so older messages move to y 15, 30 and so on above the new
			// one.
			HOTween.To(activeMessages[i].transform, 0.2f, new TweenParms().AutoKill(true).Prop("localPosition",  new Vector3(0f, PositionDeltaY*(i+1), 0)));
		}

		GameObject labelGameObject = GameObject.Instantiate(((Component)labelTemplate).gameObject) as GameObject;
		labelGameObject.SetActive(true);
		labelGameObject.transform.SetParent(transform, false);

		TextMeshPro labelTextMesh = labelGameObject.GetComponent<TextMeshPro>();

		currentMessage = labelTextMesh;
		currentMessage.text = messageText;
		
		activeMessages.Insert(0, currentMessage);
		
		blurpSequence = BanditsUtils.Blurp(labelTextMesh.transform, 0.2f, 1.15f, new SequenceParms().Loops(1).AutoKill(true).OnComplete(() => {
			// Clears the shared fields only if no newer message has replaced this one.
			if (currentMessage == labelTextMesh) {
				currentMessage = null;
				blurpSequence = null;
			}

			FadeOutMessage(labelTextMesh);
		}));
	}

	private void FadeOutMessage(TextMeshPro textMesh) {
		// Waits 2 s, fades alpha to 0 over 2 s, then destroys the label and removes it from the
		// list.
		GeneralUtils.TweenAlpha(textMesh.gameObject, 0f, 2f, true, new TweenParms().AutoKill(true).Delay(2f).OnComplete(() => {
						Destroy(textMesh.gameObject);
						activeMessages.Remove(textMesh);
				}));
	}
}
