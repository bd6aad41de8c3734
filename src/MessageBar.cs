/*
 * Shows queued notification banners one at a time, each sliding down from the top of the screen,
 * holding and then sliding back out. Callers add either a message with header, text and badge, or
 * a progress line whose text is a format string filled with a percentage that counts from a start
 * value to an end value. Update must be called every frame with the elapsed time. When no banner
 * is active, it takes the front queued item, rebuilds the layout and computes the hidden and shown
 * Y positions. It then steps that item through delay, appear, show and disappear states, and
 * finished items go back to a pool for reuse.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MessageBar : FContainer
{	
	private enum MessageStates
	{
		Delay,
		Appearing,
		Showing,
		Disappearing
	};

	private enum MessageTypes
	{
		Message,
		Progress
	};

	private class Message
	{
		public MessageTypes messageType;
		public string header;
		public string text;
		public float startPercentage;
		public float endPercentage;
		public string badgeElement;
		public float badgeScale;
		public string challengeId;
		public float time;
		public float delay;
		public MessageStates state;
	};

	/// <summary>
	/// Pooled Message objects are reused, so each enqueue method overwrites the fields its message
	/// type reads.
	/// </summary>
	private ObjectPool<Message> _messagePool = new ObjectPool<Message>(() => { return new Message(); });
	private List<Message> _messageQueue = new List<Message>();

	public Color headerColor = Color.yellow;
	public Color textColor = Color.white;

	private static MessageBar _instance;

	private FSliceSprite _background;
	private FSpacer _spacerMain;
	private FSprite _badge;
	private FSpacer _spacerText;
	private NMLabel _labelHeader;
	private NMLabel _labelText;

	/// <summary>
	/// The banner currently being shown, or null when idle; Update only dequeues the next item
	/// while this is null.
	/// </summary>
	private Message _message;
	private float _startY;
	private float _endY;
	/// <summary>
	/// Shared timer whose meaning depends on the state: seconds in Delay and in Showing, but a 0 to
	/// 1 fraction in Appearing and Disappearing. Every state change resets it to zero.
	/// </summary>
	private float _progress;

	/// <summary>
	/// Private, so the bar is only built through the instance property.
	/// </summary>
	private MessageBar()
	{
		// Create the spacer
		_spacerMain = new FSpacer(FSpacerType.Horizontal, false);
		_spacerMain.autoUpdate = false;
		_spacerMain.spacing = Defines.GUI_SPACING;
		_spacerMain.marginBottom = Defines.GUI_SPACING;
		_spacerMain.marginTop = Defines.GUI_SPACING;
		AddChild(_spacerMain);

		// Set the Y outside
		_spacerMain.y = Futile.screen.height;

		// Create the background
		_background = new FSliceSprite("Blank", Futile.screen.width, 100.0f, 0.0f, 30.0f, 0.0f, 30.0f);
		_background.color = Color.black;
		_background.alpha = 0.5f;
		_spacerMain.AddStaticChild(_background);

		// Create the badge
		_badge = new FSprite("Blank");
		_spacerMain.AddChild(_badge);

		// Create the text spacer
		_spacerText = new FSpacer(FSpacerType.Vertical, false);
		_spacerText.spacing = Defines.GUI_SPACING * 2.0f;
		_spacerMain.AddChild(_spacerText);

		// Create the header label
		_labelHeader = new NMLabel(Defines.font, string.Empty, Defines.textFontSizeSmall);
		// Kept alive when removed, because every new message detaches and re-adds the labels.
		_labelHeader.shouldDestroyOnRemoveFromStage = false;
		_labelHeader.color = Defines.headerTextColor;
		_labelHeader.textAlignment = TextAlignment.Left;
		_spacerText.AddChild(_labelHeader);

		// Create the text label
		_labelText = new NMLabel(Defines.font, string.Empty, Defines.textFontSizeSmall);
		_labelText.shouldDestroyOnRemoveFromStage = false;
		_labelText.lineSpacing = Defines.lineSpacing;
		_labelText.textAlignment = TextAlignment.Left;
		_labelText.color = Defines.messageColor;
		_spacerText.AddChild(_labelText);
	}

	public void Destroy()
	{
		RemoveFromContainer();
		// Clearing the static makes the next instance access build a fresh bar.
		_instance = null;
	}

	//==============================================================================
	// Public Methods
	//==============================================================================

	public bool IsMessageOpen()
	{
		// Returns false while Disappearing, even though the bar is still sliding out.
		return (_message != null && (_message.state == MessageStates.Delay || _message.state == MessageStates.Appearing || _message.state == MessageStates.Showing));
	}

	public int GetQueueLength()
	{
		return _messageQueue.Count;
	}

	public void AddMessageToQueue(string header, string text, string badgeElement, float badgeScale, float time = 3.0f)
	{
		Message message = _messagePool.GetObject();
		message.messageType = MessageTypes.Message;
		message.header = header;
		message.text = text;
		message.badgeElement = badgeElement;
		message.badgeScale = badgeScale;
		message.challengeId = null;
		message.time = time;
		message.delay = 0.0f;
		message.state = MessageStates.Delay;
		_messageQueue.Add(message);
	}

	/// <summary>
	/// The text must contain a {0} placeholder, which is filled with the percentage formatted with
	/// one decimal place ("N1").
	/// </summary>
	public void AddProgressToQueue(string text, float startPercentage, float endPercentage, float delay, float time = 3.0f)
	{
		Message message = _messagePool.GetObject();
		message.messageType = MessageTypes.Progress;
		message.header = string.Empty;
		message.text = text;
		message.startPercentage = startPercentage;
		message.endPercentage = endPercentage;
		message.badgeElement = null;
		message.badgeScale = 0.0f;
		message.challengeId = null;
		message.time = time;
		message.delay = delay;
		message.state = MessageStates.Delay;
		_messageQueue.Add(message);
	}

	public void RemoveMessage()
	{
		// With time at zero, the next Showing update moves straight to Disappearing. A message
		// still in Delay or Appearing first finishes sliding in and then leaves after a single
		// frame.
		if (_message != null){
			// Just change the time to remove it.
			_message.time = 0.0f;
		}
	}

	//==============================================================================
	// Update Methods
	//==============================================================================

	public void Update(float time)
	{
		if (_message != null)
		{
			switch (_message.state)
			{
				case MessageStates.Delay:
					_progress += time;
					if (_progress >= _message.delay)
					{
						_message.state = MessageStates.Appearing;
						_progress = 0.0f;
					}
					break;

				case MessageStates.Appearing:
					// Add to the display list
					if (stage == null){
						// The bar joins the stage only once its item starts appearing, and leaves
						// the stage when that item is finished.
						DropTheBallMain.stageMessageBar.AddChild(this);
					}

					// Animate us into view
					_progress += time * 5.0f;
					_spacerMain.y = Mathf.Lerp(_startY, _endY, NMMath.EaseOutSine(_progress));
					if (_progress >= 1.0f)
					{
						_message.state = MessageStates.Showing;
						_progress = 0.0f;
					}
					break;

				case MessageStates.Showing:
					// Count down our message duration
					_message.time -= time;
					_spacerMain.y = _endY;

					if (_message.messageType == MessageTypes.Progress){
						float prevProgress = _progress;
						_progress += time;

						// The percentage animates only between 0.5 and 1 second of showing. For
						// example, with start 20, end 60 and _progress 0.75, p is 0.5 and the
						// label shows 40.0. If time is under a second, the bar leaves before the
						// count finishes.
						if (_progress > 0.5f && _progress < 1.0f){
							float p = (_progress - 0.5f) * 2.0f;
							float percentage = NMMath.Lerp(_message.startPercentage, _message.endPercentage, p);
							_labelText.text = string.Format(_message.text, percentage.ToString("N1"));
						}

						// Make sure we get the last percentage.
						if (prevProgress < 1.0f && _progress >= 1.0f){
							_labelText.text = string.Format(_message.text, _message.endPercentage.ToString("N1"));	
						}
					}

					if (_message.time <= 0.0f)
					{
						_message.state = MessageStates.Disappearing;
						_progress = 0.0f;
					}
					break;

				case MessageStates.Disappearing:
					// Animate us out of view
					_progress += time * 5.0f;
					_spacerMain.y = Mathf.Lerp(_endY, _startY, NMMath.EaseInSine(_progress));
					if (_progress >= 1.0f)
					{
						// Make sure we're done
						_spacerMain.y = Futile.screen.height;

						// Put ourselves away
						_messagePool.PutObject(_message);
						_message = null;

						// Remove from the display list
						RemoveFromContainer();
					}
					break;
			}
		}
		else if (_messageQueue.Count > 0)
		{
			// Clear ourselves
			_spacerMain.RemoveAllChildren();
			_spacerText.RemoveAllChildren();
			_background.RemoveFromContainer();
			_badge.RemoveFromContainer();
			_labelText.RemoveFromContainer();
			_labelHeader.RemoveFromContainer();

			// Apply theme
			_background.color = ThemeManager.instance.dialogColor;
			_labelText.color = ThemeManager.instance.textColor;
			_labelHeader.color = ThemeManager.instance.headerColor;

			// Get the next message
			_message = _messageQueue[0];
			// Taking index 0 keeps the queue first in, first out.
			_messageQueue.Remove(_message);
			_progress = 0.0f;

			switch (_message.messageType){
				case MessageTypes.Message:
					// Apply the message
					_badge.SetElementByName(_message.badgeElement);
					_badge.scale = _message.badgeScale;

					// Leaves room for the badge, three spacings and 5 extra units, so wrapped text
					// fits beside the badge.
					float maxTextWidth = Futile.screen.width - _badge.width - Defines.GUI_SPACING * 3 - 5f;

					// Update main
					_spacerMain.AddChild(_badge);

					// Update text
					_labelHeader.text = _message.header;
					_spacerText.AddChild(_labelHeader);

					_labelText.text = _message.text;
					Effects.WrapToFitWidth(_labelText, maxTextWidth);
					_spacerText.AddChild(_labelText);
					_spacerText.UpdatePositions();

					// Places each label's left edge on the spacer's left edge. For a spacer 200
					// wide and a label 120 wide, x is -100 + 60 = -40, so the left edge sits at
					// -100.
					_labelText.x = -_spacerText.width * 0.5f + _labelText.width * 0.5f;
					_labelHeader.x = -_spacerText.width * 0.5f + _labelHeader.width * 0.5f;

					_spacerMain.AddChild(_spacerText);
					_spacerMain.UpdatePositions();

					// Update positions
					_badge.x = -Futile.screen.halfWidth + _badge.width * 0.5f + Defines.GUI_SPACING;
					_spacerText.x = _badge.x + _badge.width * 0.5f + _spacerText.width * 0.5f + Defines.GUI_SPACING * 2.0f;

					// Update background
					_background.width = Futile.screen.width;
					_background.height = _spacerMain.height + Defines.GUI_SPACING * 1.0f;
					_badge.y = _spacerMain.height * 0.5f - _badge.height * 0.5f - Defines.GUI_SPACING;

					// Calculate the offsets for animation
					_startY = Futile.screen.halfHeight + _background.height * 0.5f;
					_endY = Futile.screen.halfHeight - _background.height * 0.5f - Core.safeAreaTop;

					break;

				case MessageTypes.Progress:

					_labelText.text = string.Format(_message.text, _message.startPercentage.ToString("N1"));
					_spacerText.AddChild(_labelText);
					_spacerText.UpdatePositions();

					_spacerMain.AddChild(_spacerText);
					_spacerMain.UpdatePositions();

					// Update background
					_background.width = Futile.screen.width;
					_background.height = _spacerMain.height + Defines.GUI_SPACING * 1f;
					_labelText.x = 0f;

					// Calculate the offsets for animation
					_startY = Futile.screen.halfHeight + _background.height * 0.5f;
					// Unlike message banners, this end position does not subtract the safe area
					// top.
					_endY = Futile.screen.halfHeight - _background.height * 0.5f;
					break;
			}

			// Static child so we're clickable
			_spacerMain.AddStaticChild(_background);
			_background.MoveToBack();

			// Every new banner starts hidden above the screen and slides in from there.
			_spacerMain.y = _startY;
		}
	}

	//==============================================================================
	// Getters / Setters
	//==============================================================================

	public static MessageBar instance
	{
		get
		{
			// Created lazily; it is not put on a stage until a queued item first appears.
			if (_instance == null)
			{
				_instance = new MessageBar();
			}
			return _instance;
		}
	}
}
