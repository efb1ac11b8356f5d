/*
 * Queues short notifications and plays them one at a time: a content panel slides down, holds,
 * then slides back. Quest completions are always drained before plain text messages. The
 * effectSequence field doubles as the busy flag. Adding a notification starts playback only when
 * the field is null, and the sequence's completion callback clears it and pulls the next queued
 * entry.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class TopNotification : BanditsSceneSingleton<TopNotification>
{
	public GameObject Content;
	public TMPro.TextMeshPro Label;
	public TiledBox Box;

	private Queue<QuestDataManager.QuestData> questNotifications = new Queue<QuestDataManager.QuestData>();
	private Queue<string> basicNotifications = new Queue<string>();

	private Vector3 contentPosition;

	private Sequence effectSequence;

	protected override void Init()
	{
		base.Init();

		// Resting position, captured once; each sequence returns Content here after showing a
		// notification.
		contentPosition = Content.transform.localPosition;
	}

	#region Public Methods
	public void AddQuestNotification(QuestDataManager.QuestData questData)
	{
		questNotifications.Enqueue(questData);

		if(effectSequence == null)
			ShowNotification();
	}

	public void AddBasicNotification(string basicNotification)
	{
		basicNotifications.Enqueue(basicNotification);

		if(effectSequence == null)
			ShowNotification();
	}
	#endregion

	#region Private Methods
	private void ShowNotification()
	{
		if(questNotifications.Count > 0)
		{
			QuestDataManager.QuestData questData = questNotifications.Dequeue();

			// The quest's localized name gets a coloured "[Complete]" suffix, written with a
			// TextMeshPro rich-text colour tag.
			CreateSequence(questData.LocalizedName + " <#FFC304>[Complete]</color>");
		}
		else if(basicNotifications.Count > 0)
		{
			string basicNotification = basicNotifications.Dequeue();

			CreateSequence(basicNotification);
		}
	}

	private void CreateSequence(string sequenceText)
	{
		Label.text = sequenceText;
		Label.ForceMeshUpdate();
		// The box is half the label's rendered width. The mesh is rebuilt first so the bounds
		// reflect the new text.
		Box.Width = (int)(Label.bounds.size.x * 0.5f);
		Box.BuildPopup();

		// Timeline: a 0.5 s slide to y = -15, a 2 s hold, a 0.5 s slide back and a 0.35 s pause,
		// 3.35 s in all before the next notification can start.
		effectSequence = new Sequence(new SequenceParms().AutoKill(true).OnComplete(HandleNotificationComplete));
		effectSequence.Append(HOTween.To(Content.transform, 0.5f, new TweenParms().AutoKill(true).Prop("localPosition",
			new Vector3(contentPosition.x, -15, contentPosition.z))));
		effectSequence.AppendInterval(2f);
		effectSequence.Append(HOTween.To(Content.transform, 0.5f, new TweenParms().AutoKill(true).Prop("localPosition",
			new Vector3(contentPosition.x, contentPosition.y, contentPosition.z))));
		effectSequence.AppendInterval(0.35f);
		effectSequence.Play();
	}
	#endregion

	#region Callback Methods
	private void HandleNotificationComplete(TweenEvent p_callbackData)
	{
		effectSequence = null;

		ShowNotification();
	}
	#endregion
}
