/*
 * Lets a gamepad, a MOGA controller or the keyboard move through GUI3D menus and press their
 * controls. Each Refresh gathers the selectable controls of the active GUIs, sorts them by
 * position and links each one to a left, right, up and down neighbour. Update reads the stick,
 * D-pad or arrows, walks those links with a repeat cooldown, and turns fire input into press,
 * release and click. The selected control's material colours pulse while it is selected. Refresh
 * runs after a GUI's opening transitions end, when a GUI asks for it, and when a popup opens or
 * closes, and listeners are told through the two events.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI3DPadController : MonoBehaviorSingletonGUI3D<GUI3DPadController>
{	
    public delegate void OnPadRefreshed();
    public delegate void OnPadRefreshedPopup();
    public event OnPadRefreshed OnPadRefreshedEvent;
    public event OnPadRefreshed OnPadRefreshedPopupEvent;

    /// <summary>
    /// Horizontal and vertical tolerances used by the sort comparers, in the same units as
    /// RealPosition minus the owning GUI's position.
    /// </summary>
    private const float OffsetX = 100;
    private const float OffsetY = 50;
    private const float COOL_DOWN = 0.5f;      // time before inputs repeat while holding
    private static float lastTimePadFire = 0;
    private const float PAD_FIRE_COOL_DOWN = 0.5f;

    private IGUI3DInteractiveObject[] inObjs;
    private enum Direction
    {
        Left,
        Right,
        Up,
        Down
    };
    /// <summary>
    /// One navigation node, rebuilt on every Refresh, with the control, the GUI it came from and
    /// its four neighbour links.
    /// </summary>
    private class InteractiveObj
    {
        public IGUI3DInteractiveObject Obj;
        public GUI3D Gui;

        public InteractiveObj Up;
        public InteractiveObj Down;
        public InteractiveObj Left;
        public InteractiveObj Right;

        public InteractiveObj(IGUI3DInteractiveObject obj, GUI3D g) { Obj = obj; Gui = g; }
    }
    /// <summary>
    /// The same nodes sorted two ways: by rows for left/right and by columns for up/down.
    /// </summary>
    private List<InteractiveObj> objects = new List<InteractiveObj>();
    private List<InteractiveObj> objectsSortedY = new List<InteractiveObj>();

    /// <summary>
    /// CurrentNode is where navigation stands; LastNode is the node whose control Update last
    /// selected, so a difference between them means the selection must move.
    /// </summary>
    InteractiveObj CurrentNode;
    InteractiveObj LastNode;
    List<GUI3D> activeGuis = new List<GUI3D>();

    /// <summary>
    /// Returns true on the frames a fire input goes down. On Android with a connected MOGA
    /// controller that is A or Select; on any platform it is joystick button 0, Return, keypad
    /// Enter or a newline in this frame's text input. It only reports presses, and Update turns the
    /// first frame without one into the release.
    /// </summary>
    public static bool CheckPadFire()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (MogaInput.Instance.IsConnected())
            {
                if (MogaInput.Instance.GetButtonADown() || MogaInput.Instance.GetButtonSelectDown())
                {
                    lastTimePadFire = Time.realtimeSinceStartup;
                    return true;
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.inputString.Contains("\n"))
        {
            lastTimePadFire = Time.realtimeSinceStartup;
            return true;
        }

        return false;
    }

	/// <summary>
	/// Passing true to GetComponentsInChildren includes inactive GUIs, so menus shown later still
	/// report activation to this controller.
	/// </summary>
	protected override void Initialize()
	{
//      guis missing some objects because they are not immediately initialized
      GUI3D[] guis = GetComponentsInChildren<GUI3D>(true);
		foreach(GUI3D g in guis)
		{
			g.AddListener(OnActivate, "GUI3DOnActivate");
			g.AddListener(OnDeactivate, "GUI3DOnDeactivate");
			g.OnRefreshEvent += HandleOnRefreshEvent;
		}		
	
		// The popup manager counts as an always-active GUI, so popup buttons join the navigation
		// graph.
		if (GUI3DPopupManager.Instance != null)
			activeGuis.Add(GUI3DPopupManager.Instance);

        Refresh();

        if (GUI3DPopupManager.Instance != null)
        {
            GUI3DPopupManager.Instance.OnShowPopup += OnShowPopup;
        }
	}


    /// <summary>
    /// Does nothing if o is already selected. Refresh keeps selectedObj across the rebuild and
    /// selects it again at the end.
    /// </summary>
    public void ForceSelect(IGUI3DInteractiveObject o)
    {
        if (selectedObj != o)
        {
            if (selectedObj != null)
            {
                Unselect(selectedObj);
            }

            Select(o);
            Refresh();
        }
    }

	/// <summary>
	/// Only counts the GUI's enabled start-on-enable transitions. The graph is rebuilt in
	/// OnTransitionEnd once all of them finish, so the positions are final. If there are none,
	/// transCount stays 0 and this method triggers no Refresh.
	/// </summary>
	void OnActivate (GUI3DEvent evt)
	{
		if(!activeGuis.Contains(evt.Target))
		{
			GUI3D g = evt.Target;
            transCount = 0;
			activeGuis.Add(g);
			if(g != null)
			{
				GUI3DTransition[] trans = g.GetComponentsInChildren<GUI3DTransition>(true);
				if(trans != null)
				{
					foreach(GUI3DTransition t in trans)
					{
                        if (t.Enabled && t.StartOnEnable)
                        {
                            t.TransitionEndEvent += OnTransitionEnd;
                            transCount++;
                        }
					}
				}
			}
		}
	}

    /// <summary>
    /// Moves the selection to the popup's OK button, or else Close, or else Cancel. expectingPopup
    /// holds back OnPadRefreshedEvent from transition ends while the popup is open.
    /// </summary>
    void OnShowPopup()
    {
        if ( selectedObj != null)
        {
            Unselect(selectedObj);
        }

        GUI3DPopupManager.Instance.AddClosePopUpCallback(OnClosePopup);

        if ( GUI3DPopupManager.Instance.CurrentPopup )
        {
            GUI3DPopup popup = GUI3DPopupManager.Instance.CurrentPopup;
            if ( popup.OkButton )
            {
                Select(popup.OkButton);
            }
            else if ( popup.CloseButton )
            {
                Select(popup.CloseButton);
            }
            else if ( popup.CancelButton )
            {
                Select(popup.CancelButton);
            }
        }

        expectingPopup = true;
        Refresh();

        // The controller must run to navigate the popup, so a disabled component is switched on
        // here and OnClosePopup switches it back off.
        if (!enabled)
        {
            previouslyDisabled = true;
            enabled = true;
        }

        if (OnPadRefreshedPopupEvent != null)
        {
            OnPadRefreshedPopupEvent();
        }
    }

    /// <summary>
    /// Rebuilds the graph for the GUIs left after the popup and restores the enabled state that
    /// OnShowPopup overrode.
    /// </summary>
    void OnClosePopup(GUI3DPopupManager.PopupResult positive)
    {
        Refresh();
        if (OnPadRefreshedEvent != null)
        {
            OnPadRefreshedEvent();
        }

        expectingPopup = false;

        if (previouslyDisabled)
        {
            enabled = false;
        }
        previouslyDisabled = false;
    }



    /// <summary>
    /// Each transition unsubscribes itself. The count is clamped at zero, so an extra end event
    /// cannot make it negative.
    /// </summary>
    void OnTransitionEnd (GUI3DOnTransitionEndEvent evt)
    {
        evt.Target.TransitionEndEvent -= OnTransitionEnd;
        transCount = Mathf.Max(0, transCount - 1);

        if (transCount <= 0)
        {
            Refresh();
            if (OnPadRefreshedEvent != null && !expectingPopup)
            {
                OnPadRefreshedEvent();
            }
        }
       

    }
	/// <summary>
	/// The node graph keeps its old links until the next Refresh.
	/// </summary>
	void OnDeactivate (GUI3DEvent evt)
	{
		if(activeGuis.Contains(evt.Target))
		{
			GUI3D g = evt.Target;
			activeGuis.Remove(g);
		}
	}

	void HandleOnRefreshEvent(GUI3D g)
	{
		Refresh();
	}

    /// <summary>
    /// Once any directional move has happened this stays true; nothing here sets it back to false.
    /// </summary>
    public bool HasMovedStick()
    {
        return movedStick;
    }

    void Update()
    {
        lastPos = Input.mousePosition;

        if (CurrentNode != null)
        {
            // dt is the time since the last move. lastTimer is 0 while there is no input, so the
            // first push after letting go gives a large dt and moves at once; holding repeats
            // every COOL_DOWN seconds.
            float dt = Time.realtimeSinceStartup - lastTimer;

            float x = 0;
            float z = 0;
            if (Application.platform == RuntimePlatform.Android && MogaInput.Instance.IsConnected())
            {
                x = MogaInput.Instance.GetAxisX();
                z = MogaInput.Instance.GetAxisY();
            }
            else
            {
                x = Input.GetAxisRaw("Horizontal");
                z = Input.GetAxisRaw("Vertical");
            }


            float deadZone = 0.2f;
            Vector2 mag = new Vector2(x, z);
            float magnitude = mag.magnitude;
            bool noMovement = false;

            // Resetting here only affects the next frame, because dt was already computed above.
            if (x == 0 && z == 0 && !MogaInput.Instance.GetDPadLeft() && !MogaInput.Instance.GetDPadRight() && !MogaInput.Instance.GetDPadUp() && !MogaInput.Instance.GetDPadDown())
            {
                lastTimer = 0;
            }

            // The MOGA branch is one else-if chain, so at most one direction moves per frame, with
            // Left checked first.
            if (MogaInput.Instance.IsConnected())
            {
            if ((MogaInput.Instance.GetDPadLeft() || (x < 0 && !noMovement)) && dt >= COOL_DOWN)
            {
                Move(Direction.Left);
                lastTimer = Time.realtimeSinceStartup;
                movedStick = true;
            }
            else if ((MogaInput.Instance.GetDPadRight() || (x > 0 && !noMovement)) && dt >= COOL_DOWN)
            {
                Move(Direction.Right);
                lastTimer = Time.realtimeSinceStartup;
                movedStick = true;
            }
            else if ((MogaInput.Instance.GetDPadDown() || (z < 0 && !noMovement)) && dt >= COOL_DOWN)
            {
                Move(Direction.Down);
                lastTimer = Time.realtimeSinceStartup;
                movedStick = true;
            }
            else if ((MogaInput.Instance.GetDPadUp() || (z > 0 && !noMovement)) && dt >= COOL_DOWN)
            {
                Move(Direction.Up);
                lastTimer = Time.realtimeSinceStartup;
                movedStick = true;
            }
            }
            else
            {


                // Below the dead zone the stick is ignored. For example x = 0.1 and z = 0.1 gives
                // a magnitude of about 0.14, so there is no move and the repeat timer resets.
                if (magnitude < deadZone)
                {
                    lastTimer = 0;
                    noMovement = true;
                }
                // Arrow keys move on every key-down and skip the cooldown. The horizontal and
                // vertical chains are separate, so a diagonal stick can move twice in one frame.
                if (Input.GetKeyDown(KeyCode.LeftArrow) || (x < 0 && !noMovement && dt >= COOL_DOWN))
                {
                    Move(Direction.Left);
                    lastTimer = Time.realtimeSinceStartup;
                    movedStick = true;
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow) || (x > 0 && !noMovement && dt >= COOL_DOWN))
                {
                    Move(Direction.Right);
                    lastTimer = Time.realtimeSinceStartup;
                    movedStick = true;
                }

                if (Input.GetKeyDown(KeyCode.DownArrow) || (z < 0 && !noMovement && dt >= COOL_DOWN))
                {
                    Move(Direction.Down);
                    lastTimer = Time.realtimeSinceStartup;
                    movedStick = true;
                }
                else if (Input.GetKeyDown(KeyCode.UpArrow) || (z > 0 && !noMovement && dt >= COOL_DOWN))
                {
                    Move(Direction.Up);
                    lastTimer = Time.realtimeSinceStartup;
                    movedStick = true;
                }

            }

            // A press calls OnPress on each frame CheckPadFire is true. The first later frame
            // without fire sends OnRelease and then OnClick, so the click comes one frame after
            // the press.
            if (selectedObj != null && selectedObj.IsEnabled())
            {

                if (CheckPadFire())
                {
                    selectedObj.OnPress(Vector3.zero);
                    buttonDown = true;
                }
                else if (buttonDown)
                {
                    // The release may close the object's popup, which unselects it, so the click goes to the object
                    // that was released.
                    GUI3DInteractiveObject released = selectedObj;
                    released.OnRelease();
                    released.OnClick(Vector3.zero);
                    buttonDown = false;
                }
            }


            // Moves the highlight when Move has changed CurrentNode since the last frame.
            if (LastNode != CurrentNode)
            {
                if (LastNode != null && LastNode.Obj is GUI3DInteractiveObject)
                {
                    Unselect(LastNode.Obj);
                }

                if (CurrentNode != null && CurrentNode.Obj is GUI3DInteractiveObject)
                {
                    Select(CurrentNode.Obj);
                }

                LastNode = CurrentNode;
            }

            Glow();
        }
    }

    /// <summary>
    /// Glow state: the colours at the two ends of the current half-pulse and the time into it.
    /// </summary>
    GUI3DInteractiveObject selectedObj;
    bool glowing = false;
    Color sourceColor;
    Color destColor;

    Color sourceTintColor;
    Color destTintColor;
    float currentGlowTimer = 0.0f;
    Material[] originalMaterials;

    /// <summary>
    /// OnSelected is always called, but only controls with Glow set and a renderer become
    /// selectedObj and start pulsing. DuplicateMaterial is forced on before the material refresh,
    /// and its old value is kept for Unselect.
    /// </summary>
    private void Select(IGUI3DInteractiveObject obj)
    {
        obj.OnSelected();
        if (obj is GUI3DInteractiveObject && ((GUI3DInteractiveObject)obj).Glow)
        {
            selectedObj = (GUI3DInteractiveObject)obj;
            if (selectedObj.renderer != null)
            {
                lastDuplicateState = selectedObj.DuplicateMaterial;
                selectedObj.DuplicateMaterial = true;
                selectedObj.RefreshMaterial(selectedObj.Skin, true);

                currentGlowTimer = selectedObj.GlowTimer;
                sourceColor = Color.black;
                destColor = selectedObj.GlowAdditiveColor;

                sourceTintColor = Color.white;
                destTintColor = selectedObj.GlowTintColor;

                SetButtonColor(destColor, destTintColor);
                glowing = true;
            }
        }
    }

    /// <summary>
    /// Holds the selected control's DuplicateMaterial value from before Select, so Unselect can put
    /// it back.
    /// </summary>
    bool lastDuplicateState = false;
    /// <summary>
    /// OnUnselected goes to obj, but the glow is stopped and the material restored on selectedObj,
    /// whichever control that is.
    /// </summary>
    private void Unselect(IGUI3DInteractiveObject obj)
    {
        obj.OnUnselected();
        if (selectedObj != null && selectedObj.renderer != null)
        {
            glowing = false;
            selectedObj.DuplicateMaterial = lastDuplicateState;
            selectedObj.RefreshMaterial(selectedObj.Skin, true);
            selectedObj = null;
        }
    }

    /// <summary>
    /// Each half-pulse lasts GlowTimer seconds of GUI3DManager time. With GlowTimer 1, at 0.25 s
    /// into the black-to-glow half the additive colour is 25% of the way to GlowAdditiveColor. At
    /// the end it snaps to the target and swaps the ends, and the tint does the same between white
    /// and GlowTintColor.
    /// </summary>
    void Glow()
    {        
        if (glowing)
        {
            currentGlowTimer += GUI3DManager.Instance.DeltaTime;
            if (currentGlowTimer >= selectedObj.GlowTimer)
            {
                currentGlowTimer = 0;
                SetButtonColor(destColor, destTintColor);

                if (sourceColor == Color.black)
                {
                    sourceColor = selectedObj.GlowAdditiveColor;
                    destColor = Color.black;
                }
                else
                {
                    sourceColor = Color.black;
                    destColor = selectedObj.GlowAdditiveColor;
                }

                if (sourceTintColor == Color.white)
                {
                    sourceTintColor = selectedObj.GlowTintColor;
                    destTintColor = Color.white;
                }
                else
                {
                    sourceTintColor = Color.white;
                    destTintColor = selectedObj.GlowTintColor;
                }
            }
            else
            {
                SetButtonColor(
                    Color.Lerp(sourceColor, destColor, currentGlowTimer / selectedObj.GlowTimer), 
                    Color.Lerp(sourceTintColor, destTintColor, currentGlowTimer / selectedObj.GlowTimer));
            }
        }
    }

    /// <summary>
    /// Writes _Additive and _Color onto every non-null shared material of the selected control's
    /// renderer.
    /// </summary>
    void SetButtonColor(Color additiveColor, Color tintColor)
    {
        if (selectedObj != null && selectedObj.renderer != null)
        {
            Material[] mats =selectedObj.renderer.sharedMaterials;
            if (mats != null)
            {
                for (int i = 0; i < mats.Length; i++)
                {
                    Material m = mats[i];
                    if (m != null)
                    {
                        m.SetColor("_Additive", additiveColor);
                        m.SetColor("_Color", tintColor);
                    }
                }
            }
        }
    }


    bool buttonDown = false;
    int transCount = 0;

    Vector3 lastPos;
    bool movedStick = false;
    bool expectingPopup = false;
    bool previouslyDisabled = false;

    float lastTimer;

    /// <summary>
    /// Follows the link in dir and keeps going past disabled controls. It stops on an enabled one,
    /// on returning to the start node, or after 100 hops. For example A → B (disabled) → C lands on
    /// C; if every other node is disabled it ends back on A.
    /// </summary>
    private void Move(Direction dir)
    {
        InteractiveObj n1 = CurrentNode;
        InteractiveObj n2 = CurrentNode;
        int count = 0;

        switch (dir)
        {
            case Direction.Left:
                CurrentNode = CurrentNode.Left;
                while (!CurrentNode.Obj.IsEnabled() && CurrentNode != n1 && count++ < 100 && CurrentNode != n2)
                {
                    if (n1 == null)
                    {
                        n1 = CurrentNode;
                    }
                    CurrentNode = CurrentNode.Left;
                }
				break;
			case Direction.Right:
				CurrentNode = CurrentNode.Right;
                while (!CurrentNode.Obj.IsEnabled() && CurrentNode != n1 && count++ < 100 && CurrentNode != n2)
                {
                    if (n1 == null)
                    {
                        n1 = CurrentNode;
                    }
                    CurrentNode = CurrentNode.Right;
                }
				break;
			case Direction.Up:
				CurrentNode = CurrentNode.Up;
                while (!CurrentNode.Obj.IsEnabled() && CurrentNode != n1 && count++ < 100 && CurrentNode != n2)
                {
                    if (n1 == null)
                    {
                        n1 = CurrentNode;
                    }
                    CurrentNode = CurrentNode.Up;
                }
				break;
			case Direction.Down:
				CurrentNode = CurrentNode.Down;
				while(!CurrentNode.Obj.IsEnabled() && CurrentNode != n1 && count++ < 100 && CurrentNode != n2)
                {
                    if ( n1 == null)
                    {
                        n1 = CurrentNode;
                    }
                    CurrentNode = CurrentNode.Down;
                }
				break;
		}
	}

	/// <summary>
	/// Rebuilds all nodes and links from the active GUIs, keeping the current control and the
	/// selection where they still exist.
	/// </summary>
	private void Refresh()
	{	
        objectsSortedY.Clear();
        buttonDown = false;

        // Unselect clears selectedObj, so it is saved and restored here and then selected again at
        // the end.
        GUI3DInteractiveObject tempObj = selectedObj;

        if ( LastNode != null && LastNode.Obj != null )
        {
            Unselect(LastNode.Obj);
        }

        if (CurrentNode != null &&  CurrentNode.Obj != null)
        {
            Unselect(CurrentNode.Obj);
        }

        selectedObj = tempObj;

        // The nodes are recreated, so the old current node is matched to its new node by control
        // reference.
        InteractiveObj oldNode = CurrentNode;
		CurrentNode = null;
		LastNode = null;

		objects.Clear();
		foreach(GUI3D g in activeGuis)
		{  
            List<IGUI3DInteractiveObject> inObjs = g.GetInteractiveControls();
			foreach(IGUI3DInteractiveObject o in inObjs)
			{
                // Only GUI3DInteractiveObject instances with Selectable set become nodes.
                if (o is GUI3DInteractiveObject && ((GUI3DInteractiveObject)o).Selectable)
				{
                    InteractiveObj oj = new InteractiveObj(o, g);
					objects.Add(oj);
                    objectsSortedY.Add(oj);
                    if (oldNode != null && oldNode.Obj == o)
                    {
                        CurrentNode = oj;
                    }
				}
			}
		}

        if (objects.Count > 0)
        {
            objects.Sort(SortByPosX);
            objectsSortedY.Sort(SortByPosY);
            InteractiveObj current = null;

            for (int i = 0; i < objects.Count; i++)
            {
                // If the old current control is gone, navigation starts at the first enabled
                // control in row order. If none is enabled, CurrentNode stays null and Update does
                // nothing.
                if (CurrentNode == null && objects[i].Obj.IsEnabled())
                {
                    CurrentNode = objects[i];
                }

                // Left and right follow the row-sorted list and wrap around at both ends; a single
                // control links to itself.
                if (i == 0)
                {
                    current = objects[i];
                    if (objects.Count > 1)
                    {
                        current.Left = objects[objects.Count - 1];
                        current.Right = objects[i + 1];
                    }
                    else
                    {
                        current.Left = current;
                        current.Right = current;
                    }
                }
                else
                {
                    current = objects[i];
                    current.Left = objects[i - 1];
                    if (i < objects.Count - 1)
                        current.Right = objects[i + 1];
                    else
                        current.Right = objects[0];
                }
            }

            // First guess for up/down: neighbours in column order, wrapping at both ends. The next
            // pass replaces these with closer nodes.
            for (int i = 0; i < objectsSortedY.Count; i++)
            {
                current = objectsSortedY[i];
                if (i < objectsSortedY.Count - 1)
                {
                    current.Down = objectsSortedY[i + 1];
                }
                else
                {
                    current.Down = objectsSortedY[0];
                }

                if (i > 0)
                {
                    current.Up = objectsSortedY[i - 1];
                }
                else
                {
                    current.Up = objectsSortedY[objectsSortedY.Count - 1];
                }
            }

            // Checks every pair, so this is O(n²) in the number of controls. Each link ends on the
            // last candidate that beat the one before it, so the result depends on list order.
            for (int i = 0; i < objects.Count; i++)
            {
                current = objects[i];

                for (int j = 0; j < objects.Count; j++)
                {
                    InteractiveObj other = objects[j];
                    if (current != other)
                    {
                        if (IsBelowAndNear(current, other, current.Down))
                        {
                            current.Down = other;
                        }

                        if (IsOverAndNear(current, other, current.Up))
                        {
                            current.Up = other;
                        }
                    }
                }
            }

            // LastNode is set so that Update does not treat the rebuilt node as a change of
            // selection.
            if (selectedObj != null && selectedObj.IsEnabled())
            {
                Select(selectedObj);
                LastNode = CurrentNode;
            }
        }
    }

    /// <summary>
    /// Row-major comparer. Items more than OffsetY apart vertically are ordered by height first,
    /// because the y gap is multiplied by Screen.width, with higher items first; closer ones go by
    /// x. For example g1 at (300,0) and g2 at (10,100) gives 290 + 100·width &gt; 0, so g2 comes
    /// first.
    /// </summary>
    private int SortByPosX(InteractiveObj g1, InteractiveObj g2)
    {
        Vector3 pos1 = g1.Obj.RealPosition() - g1.Gui.transform.position;
        Vector3 pos2 = g2.Obj.RealPosition() - g2.Gui.transform.position;
        float val = pos1.x - pos2.x;

        if ((int)Mathf.Abs((int)pos2.y -(int)pos1.y) > OffsetY)
        {
            val += ((int)pos2.y - (int)pos1.y) * Screen.width;

        }

        if (val < 0)
            return -1;
        else if (val > 0)
            return 1;
        else
            return 0;
    }


    /// <summary>
    /// Column-major comparer. Items more than OffsetX apart horizontally are ordered left to right,
    /// because the x gap is multiplied by Screen.height; closer ones go top to bottom.
    /// </summary>
    private int SortByPosY(InteractiveObj g1, InteractiveObj g2)
    {
        Vector3 pos1 = g1.Obj.RealPosition() - g1.Gui.transform.position;
        Vector3 pos2 = g2.Obj.RealPosition() - g2.Gui.transform.position;
        float val = pos2.y - pos1.y;

        if ((int)Mathf.Abs((int)pos1.x - (int)pos2.x) > OffsetX)
        {
            val += ((int)pos1.x - (int)pos2.x) * Screen.height;
        }

         if (val < 0)
            return -1;
        else if (val > 0)
            return 1;
        else
            return 0;
    }

    /// <summary>
    /// True if g2 should replace current as g1's Down link. g2 must be strictly lower than g1 after
    /// flooring. It must also be nearer than current by squared distance, or current must not be
    /// below g1 at all (floor(dif1) ≤ 0, as with a wrapped link). Finally it must be within its own
    /// width of g1 horizontally, or horizontally nearer than current, or current must not be below.
    /// </summary>
    private bool IsBelowAndNear(InteractiveObj g1, InteractiveObj g2, InteractiveObj current)
    {
        Vector3 pos1 = g1.Obj.RealPosition() - g1.Gui.transform.position;
        Vector3 pos2 = g2.Obj.RealPosition() - g2.Gui.transform.position;
        Vector3 curPos = current.Obj.RealPosition() - current.Gui.transform.position;

        float dif1 = pos1.y - curPos.y;

        float dist1 = (pos2 - pos1).sqrMagnitude;
        float dist2 = (curPos - pos1).sqrMagnitude;

        float xdif1 = Mathf.Abs(pos1.x - pos2.x);
        float xdif2 = Mathf.Abs(pos1.x - curPos.x);

        if (Mathf.Floor(pos2.y) < Mathf.Floor(pos1.y))
        {
            if (dist1 < dist2 || Mathf.Floor(dif1) <= 0)
            {
                if (xdif1 <= g2.Obj.Size().x || xdif1 <= xdif2 || Mathf.Floor(dif1) <= 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The mirror of IsBelowAndNear for the Up link: g2 must be strictly higher, with the same
    /// nearness tests, and a current link that is not above g1 is always replaced.
    /// </summary>
    private bool IsOverAndNear(InteractiveObj g1, InteractiveObj g2, InteractiveObj current)
    {
        Vector3 pos1 = g1.Obj.RealPosition() - g1.Gui.transform.position;
        Vector3 pos2 = g2.Obj.RealPosition() - g2.Gui.transform.position;
        Vector3 curPos = current.Obj.RealPosition() - current.Gui.transform.position;


        float dif1 = pos1.y - curPos.y;

        float dist1 = (pos2 - pos1).sqrMagnitude;
        float dist2 = (curPos - pos1).sqrMagnitude;


        float xdif1 = Mathf.Abs(pos1.x - pos2.x);
        float xdif2 = Mathf.Abs(pos1.x - curPos.x);

        if (Mathf.Floor(pos2.y) > Mathf.Floor(pos1.y))
        {
            if (dist1 < dist2 || Mathf.Floor(dif1) >= 0)
            {
                if (xdif1 <= g2.Obj.Size().x || xdif1 <= xdif2 || Mathf.Floor(dif1) >= 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

   

}
