/*
 * Reads keys and buttons each frame and turns them into calls on the thief's ThiefController:
 * crouch and speed changes, the torch, the checklist, interacting and dropping. When the player
 * uses a control, the matching ThiefGUI hint is dismissed. FixedUpdate raycasts through
 * TestInteract and, for a collider on the Interactive layer, picks an action label from the
 * collider's tag and the target's state. OnGUI draws a centred crosshair that grows while
 * something interactive is aimed at. Settings from Options are copied in every time the component
 * is enabled.
 */
using UnityEngine;

public class ThiefInput : FPSInput
{
	[SerializeField]
	private Texture2D _crosshair;
		
	[SerializeField]
	private float _crosshairSize = 32.0f;
	
	[SerializeField]
	private float _crosshairHighlightSize = 40.0f;
	
	/// <summary>
	/// FixedUpdate sets this from the raycast, and OnGUI reads it to choose the crosshair size.
	/// </summary>
	private bool _isHighlighting = false;
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	private void Start()
	{
		// Update locks the cursor again on a left click after it has been released.
		Screen.lockCursor = true;
	}
	
	private void OnEnable()
	{
		// These are reapplied on every enable, so options changed while input was off take effect.
		invertY = Options.invertY;
		lookSensitivity = new Vector2(Options.sensitivity, Options.sensitivity);
		deadzone = new Vector2(Options.deadzone, Options.deadzone);
		controller.enabled = true;
		ThiefController thief = GetComponent<ThiefController>();
		if(thief.checklist)
		{
			thief.checklist.mode = Options.checklistMode;
		}
	}
	
	private void OnDisable()
	{
		ThiefController thief = GetController<ThiefController>();
		// While the thief is subdued, disabling input leaves the controller enabled.
		if(!thief.isSubdued)
		{
			controller.enabled = false;
		}
	}
	
	protected override void Update()
	{
		if(!Screen.lockCursor && Input.GetMouseButtonDown(0))
		{
			Screen.lockCursor = true;
		}
		
		ThiefController thief = GetController<ThiefController>();
		
		// While subdued, no input is read and base.Update is skipped as well.
		if(thief.isSubdued)
			return;
		
		// Standing up on release depends on CanStand. If standing is refused, the next branch
		// keeps retrying every frame while crouch is not held, so the thief stands as soon as
		// CanStand returns true.
		if(Input.GetButtonUp("Crouch") || Input.GetKeyUp(KeyCode.LeftControl))
		{
			if(thief.CanStand())
			{
				thief.StopCrouching();
			}
		}
		else if(!Input.GetButton("Crouch") && !Input.GetKey(KeyCode.LeftControl))
		{
			if(thief.isCrouching)
			{
				if(thief.CanStand())
				{
					thief.StopCrouching();
				}
			}
		}
		
		// Crouching sets the speed limit directly, and running (or its release) is ignored while crouched.
		if(Input.GetButtonDown("Crouch") || Input.GetKeyDown(KeyCode.LeftControl))
		{
			thief.movement.movement.maxForwardSpeed = thief.crouchSpeed;
			thief.StartCrouching();
		}
		else if(!thief.isCrouching && (Input.GetButtonDown("Run") || Input.GetKeyDown(KeyCode.LeftShift)))
		{
			thief.movement.movement.maxForwardSpeed = thief.runSpeed;
			if(ThiefGUI.Instance && ThiefGUI.Instance.showingRunHint)
			{
				ThiefGUI.Instance.HideRunHint();
			}
		}
		else if(!thief.isCrouching && (Input.GetButtonUp("Run") || Input.GetKeyUp(KeyCode.LeftShift)))
		{
			thief.movement.movement.maxForwardSpeed = thief.walkSpeed;
		}
		
		base.Update();
		
		// Any axis input, or a fresh W, A, S or D press, counts as moving and dismisses the move
		// hint.
		if(Input.GetAxis("Horizontal") != 0.0f || Input.GetAxis("Vertical") != 0.0f
			|| Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.A) 
			|| Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.D))
		{
			if(ThiefGUI.Instance && ThiefGUI.Instance.showingMoveHint)
			{
				ThiefGUI.Instance.HideMoveHint();
			}
		}
		
		if(Input.GetButtonDown("ToggleTorch") || Input.GetKeyDown(KeyCode.E))
		{
			thief.DoToggleTorch();
			if(ThiefGUI.Instance && ThiefGUI.Instance.showingTorchHint)
			{
				ThiefGUI.Instance.HideTorchHint();
			}
		}
		
		// Holding the checklist control shows the list and releasing it hides the list. Showing
		// the list also dismisses the checklist hint.
		if(Input.GetButtonDown("ShowChecklist") || Input.GetKeyDown(KeyCode.Q))
		{
			thief.ShowChecklist();
			
			if(ThiefGUI.Instance && ThiefGUI.Instance.showingChecklistHint)
			{
				ThiefGUI.Instance.HideChecklistHint();
			}
		}
		else if(Input.GetButtonUp("ShowChecklist") || Input.GetKeyUp(KeyCode.Q))
		{
			thief.HideChecklist();
		}
		
		// A held object is dropped first. Only with empty hands does the press interact, and only
		// when canInteract allows it.
		if(Input.GetButtonDown("Interact") || Input.GetKeyDown(KeyCode.Space))
		{
			if(thief.isHolding)
			{
				thief.DoDrop();
			}
			else
			{
				if(thief.canInteract)
				{
					thief.DoInteract();
				}
			}
		}
		else if(Input.GetButtonUp("Interact") || Input.GetKeyUp(KeyCode.Space))
		{
			if(ThiefGUI.Instance && ThiefGUI.Instance.showingInteractHint)
			{
				ThiefGUI.Instance.HideInteractHint();
			}
		}
	}
	
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		
		ThiefController thief = GetController<ThiefController>();
		
		// Without a ThiefGUI, all highlighting and labelling is skipped and _isHighlighting keeps
		// its previous value.
		if(ThiefGUI.Instance)
		{
			RaycastHit hit;
			if(thief.TestInteract(out hit))
			{
				// A hit counts as interactive only when its collider is on the Interactive layer.
				int interactableLayer = LayerMask.NameToLayer("Interactive");
				_isHighlighting = hit.collider.gameObject.layer == interactableLayer;
			}
			else
			{
				_isHighlighting = false;
			}
			
			// While holding something, or when nothing interactive is aimed at, the final else
			// clears the label.
			if(!thief.isHolding && _isHighlighting)
			{
				// The interact hint appears on its own only while hints are enabled and it has
				// never been shown.
				if(ThiefGUI.WillShowHints && ThiefGUI.InteractHints == 0)
				{
					ThiefGUI.Instance.ShowInteractHint();
				}
				
				// When the owner is home, "Escape!" appears only while the owner is inside. When
				// the owner is away, escaping needs an empty checklist.
				if(hit.collider.CompareTag("FrontDoor"))
				{
					if(House.Instance.isOwnerHome)
					{
						if(House.Instance.isOwnerInside)
						{
							ThiefGUI.Instance.SetActionText("Escape!");
						}
						else
						{
							ThiefGUI.Instance.SetActionText("Owner is Outside!");
						}
					}
					else
					{
						if(thief.checklist.itemsRemaining == 0)
						{
							ThiefGUI.Instance.SetActionText("Escape!");
						}
						else
						{
							ThiefGUI.Instance.SetActionText("Keep Searching!");
						}
					}
				}
				else if(hit.collider.CompareTag("SlidingDoor"))
				{
					SlidingDoor door = hit.collider.GetComponent<SlidingDoor>();

					// A missing or locked sliding door loses its highlight, and the method returns
					// before setting any label.
					if(!door || door.isLocked)
					{
						_isHighlighting = false;
						return;
					}

					if(!door.isOpen)
					{
						ThiefGUI.Instance.SetActionText("Open");
					}
					else
					{
						ThiefGUI.Instance.SetActionText("Close");
					}
				}
				else if(hit.collider.CompareTag("ActionObject"))
				{
					ActionObject action = hit.collider.GetComponent<ActionObject>();
					
					// An action object with no component or an empty label is not highlighted.
					if(!action || string.IsNullOrEmpty(action.label))
					{
						_isHighlighting = false;
						return;
					}
					
					ThiefGUI.Instance.SetActionText(string.Format("Do \"{0}\"", action.label));
				}
				else if(hit.collider.CompareTag("Door") 
				|| hit.collider.CompareTag("SafeDoor")
				|| hit.collider.CompareTag("OfficeDoor") 
				|| hit.collider.CompareTag("CabinetDoor"))
				{
					// The Door component is looked up on the collider's parent. When it is
					// missing, the door reads "Locked".
					Door door = hit.collider.transform.parent.GetComponent<Door>();
					
					if(!door)
					{
						ThiefGUI.Instance.SetActionText("Locked");
						return;
					}
					
					if(door.isLocked)
					{
						// A locked office door offers "Unlock" only while the thief has the office
						// key. Every other locked door reads "Locked".
						if(hit.collider.CompareTag("OfficeDoor") && thief.hasOfficeKey)
						{
							ThiefGUI.Instance.SetActionText("Unlock");
						}
						else
						{
							ThiefGUI.Instance.SetActionText("Locked");
						}
					}
					else
					{
						if(door.isOpen)
						{
							ThiefGUI.Instance.SetActionText("Close");
						}
						else
						{
							ThiefGUI.Instance.SetActionText("Open");
						}
					}
				}
				else if(hit.collider.CompareTag("Drawer"))
				{
					SlideDrawer drawer = hit.collider.transform.parent.GetComponent<SlideDrawer>();
					
					if(!drawer)
						return;
					
					if(drawer.isOpen)
					{
						ThiefGUI.Instance.SetActionText("Close");
					}
					else
					{
						ThiefGUI.Instance.SetActionText("Open");
					}
				}
				else if(hit.collider.CompareTag("Item") || hit.collider.CompareTag("OfficeKey"))
				{
					// Items are looked up through the collider's attached Rigidbody. Items that
					// CanTake accepts, and the listed identities that are always takeable, get a
					// "Take" label. All other items fall through to "Pick Up".
					if(hit.collider.attachedRigidbody.GetComponent<Stealable>())
					{
						Stealable item = hit.collider.attachedRigidbody.GetComponent<Stealable>();
						if(item)
						{
							if(thief.CanTake(item.identity) || item.identity == Stealable.Identity.MoneyStack
							|| item.identity == Stealable.Identity.OfficeKey 
							|| item.identity == Stealable.Identity.ChristmasPresent
							|| item.identity == Stealable.Identity.CandyCane
							|| item.identity == Stealable.Identity.AustralianFlag
							|| item.identity == Stealable.Identity.ChocolateBunny
							|| item.identity == Stealable.Identity.Candy
							|| item.identity == Stealable.Identity.KickstarterLetter)
							{
								// For this identity, the letter's own text replaces the nice name.
								if(item.identity == Stealable.Identity.KickstarterLetter)
								{
									KickstarterLetter letter = item.GetComponent<KickstarterLetter>();
									ThiefGUI.Instance.SetActionText(string.Format("Take '{0}'", letter.GetLetter()));
								}
								else
								{
									string niceName = Stealable.GetNicename(item.identity);
									ThiefGUI.Instance.SetActionText("Take '" + niceName + "'");
								}
								return;
							}
						}
						ThiefGUI.Instance.SetActionText("Pick Up");
					}
					else
					{
						ThiefGUI.Instance.SetActionText("Pick Up");
					}
				}
				else if(hit.collider.CompareTag("Moveable"))
				{
					ThiefGUI.Instance.SetActionText("Pick Up");
				}
				else if(hit.collider.CompareTag("Button"))
				{
					SafeButton button = hit.collider.GetComponent<SafeButton>();
					
					if(button)
					{
						ThiefGUI.Instance.SetActionText("Press '" + button.buttonString + "'");
					}
					else
					{
						ThiefGUI.Instance.SetActionText("Press");
					}
				}
				else if(hit.collider.CompareTag("LightSwitch"))
				{
					// Without house power, every switch reads "No Power" whatever its state.
					if(House.Instance.hasPower)
					{
						LightSwitch switcher = hit.collider.GetComponent<LightSwitch>();
						if(switcher.isTurnedOn)
						{
							ThiefGUI.Instance.SetActionText("Turn Off");
						}
						else
						{
							ThiefGUI.Instance.SetActionText("Turn On");
						}
					}
					else
					{
						ThiefGUI.Instance.SetActionText("No Power");
					}
				}
				else if(hit.collider.CompareTag("BreakerWire"))
				{
					BreakerWire wire = hit.collider.GetComponent<BreakerWire>();
					
					// A disconnected wire loses its highlight and clears the label. A wire without
					// a BreakerWire component still reads "Disconnect".
					if(wire && wire.isDisconnected)
					{
						_isHighlighting = false;
						ThiefGUI.Instance.ClearActionText();
					}
					else
					{
						ThiefGUI.Instance.SetActionText("Disconnect");
					}
				}
			}
			else
			{
				ThiefGUI.Instance.ClearActionText();
			}
		}
	}
	
	private void OnGUI()
	{
		if(_crosshair)
		{
			// For example, a highlight size of 40 on a 1920x1080 screen gives an offset of 20 and
			// the rect (940, 520, 40, 40), centred on the screen.
			float size = _isHighlighting ? _crosshairHighlightSize : _crosshairSize;
			float offset = size * 0.5f;
			float x = Screen.width * 0.5f - offset;
			float y = Screen.height * 0.5f - offset;
			Rect drawRect = new Rect(x, y, size, size);
			GUI.DrawTexture(drawRect, _crosshair);
		}
	}
}
