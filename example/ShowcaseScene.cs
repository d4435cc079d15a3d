/*
 * Builds the whole scene in the constructor. Node makes each GameObject with a RectTransform at a
 * local position, Element adds an anchored UI component with a CanvasRenderer, and Button adds a
 * HideShowBehavior with the names it shows and hides. Each object becomes a scene root when it is
 * made; the Home and turntable prefabs are built the same way and then registered, which takes
 * them out of the scene. Scripts are wired by setting their fields directly, and the gallery,
 * large, full-screen, loading and 3D views start inactive. Nothing runs until the host calls
 * Player.Frame, which wakes behaviours in scene order and skips inactive objects.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The app's scene, built in code as the engine would load it: every script in src/ on its
/// GameObjects, with its fields set as the scene sets them. Prefabs are registered under
/// "cameras/<name>". The tests build the same scene.
/// </summary>
public class ShowcaseScene {
    public ContextTracker tracker;
    public ZoomEventBehavior zoom;
    public Animator tray;
    public GameObject home, gallery, large, fullScreen;
    public HideShowBehavior toHome, toGallery, back;
    public DraggableSlideBehavior slide;
    public SliderButtonsBehavior indicators;
    public SlideShowSmallPictureBehavior smallPicture;
    public FullScreenInvokerBehavior largePicture;
    public TurnTable3DToggle turnTable;
    public CinemachineFreeLook freeLook;
    public CinemachineBrain brain;
    public AlignWith3DTarget hotspot;
    public VideoLoaderForDesktop video;
    public OpenUrlBehavior link;
    public FullScreenMovieCallerBehavior movie;
    /// <summary>
    /// These two sprites are shared with the indicators; the host finds the lit dot by comparing
    /// each dot's sprite with this instance.
    /// </summary>
    public Sprite focused = new Sprite { name = "focused" }, unfocused = new Sprite { name = "unfocused" };

    public ShowcaseScene() {
        var canvas = Node("Canvas", null);
        canvas.AddComponent<RunTimeEditorBehavior>();
        zoom = Node("Zoom", null).AddComponent<ZoomEventBehavior>();
        tray = Node("Tray", canvas).AddComponent<Animator>();
        // Tray buttons each show one panel and hide none.
        toHome = Button(Node("ToHome", tray.gameObject), false, new[] { "Home" }, null);
        toGallery = Button(Node("ToGallery", tray.gameObject), false, new[] { "Gallery" }, null);

        // Home loads its elements from a prefab: one for each way the tracker hides and shows.
        home = Node("Home", canvas);
        var autoLoad = home.AddComponent<AutoLoadFromPrefabBehavior>();
        autoLoad.autoLoad = true;
        // Made as a scene root so the elements can be parented under it; Register then removes the
        // root, and its children leave the scene with it.
        var homePrefab = Node("Home", null);
        // The anchor picks an edge or the centre, and the offset moves inward from it: menu sits
        // at the left middle (0, 0.5), 100 to the right.
        Element<Image>("menu", homePrefab, 0, 0.5f, 100, 0);
        Element<Text>("title", homePrefab, 0.5f, 1, 0, -50);
        Element<Image>("info", homePrefab, 1, 0.5f, -100, 0);
        Element<Text>("caption", homePrefab, 0.5f, 0, 0, 60);
        // Element returns the added component, so this colour is set on the Image: black at 0.8
        // alpha.
        Element<Image>("background", homePrefab, 0.5f, 0.5f, 0, 0).color = new Color(0, 0, 0, 0.8f);
        Element<Image>("logo", homePrefab, 0.5f, 0.5f, 0, 200);
        Resources.Register("cameras/Home", homePrefab);

        // The picture slider: small pictures two levels under the slider, indicators beside it.
        gallery = Node("Gallery", canvas);
        slide = Node("Slider", gallery).AddComponent<DraggableSlideBehavior>();
        var container = Node("draggableContainer", slide.gameObject);
        // The cast holds because Node always makes a RectTransform.
        slide.target = (RectTransform)container.transform;
        // 400 matches the picture spacing below (x = 0, 400, 800), and -800 is the last picture's
        // x negated; the drag limits reach 100 past each end, -900 and 100.
        slide.roundingValueX = 400;
        slide.minRollX = -800;
        slide.minDragX = -900;
        slide.maxDragX = 100;
        slide.roundingValueY = 300;
        // The edges span 1000 (500 to -500), while the markers under the container span 1300 (500
        // to -800).
        slide.topEdge = Node("topEdge", slide.gameObject, 0, 500).transform;
        slide.bottomEdge = Node("bottomEdge", slide.gameObject, 0, -500).transform;
        // Parented to the container, so they move with it: a world position is the parent's plus
        // the local one.
        slide.moveableObjectTop = Node("pictureTop", container, 0, 500).transform;
        slide.moveableObjectBottom = Node("pictureBottom", container, 0, -800).transform;
        indicators = Node("Indicators", gallery).AddComponent<SliderButtonsBehavior>();
        indicators.draggableSlideBehavior = slide;
        indicators.focusedImage = focused;
        indicators.unfocusedImage = unfocused;
        // Three entries, one filled per picture in the loop.
        indicators.images = new Image[3];
        for (var i = 0; i < 3; i++) {
            var picture = Element<Image>("Picture" + i, container, 0.5f, 0.5f, 400 * i, 0);
            picture.sprite = new Sprite { name = "photo" + i };
            // Each picture is a multi-context button that shows Large.
            Button(picture.gameObject, true, new[] { "Large" }, null);
            var small = picture.gameObject.AddComponent<SlideShowSmallPictureBehavior>();
            // ?? keeps the first value, so smallPicture is Picture0's, the picture whose large
            // sprite is photo0-large.
            smallPicture = smallPicture ?? small;
            // Dots at x = 40 * i - 40, that is -40, 0 and 40, anchored at the bottom centre and 30
            // up.
            indicators.images[i] = Element<Image>("Dot" + i, gallery, 0.5f, 0, 40 * i - 40, 30);
        }
        // Frame gathers behaviours only from active objects, so those under the gallery get Awake
        // only once it is shown.
        gallery.SetActive(false);

        // The large version, shown over the gallery, with its full-screen invoker and a way back.
        large = Node("Large", canvas);
        var largeImage = Element<Image>("LargePicture", large, 0.5f, 0.5f, 0, 0);
        largeImage.sprite = new Sprite { name = "photo0-large" };
        largePicture = largeImage.gameObject.AddComponent<FullScreenInvokerBehavior>();
        // Back shows Gallery and hides Large.
        back = Button(Node("Back", large), true, new[] { "Gallery" }, new[] { "Large" });
        large.SetActive(false);

        // Scene order is roots in creation order with children depth first, so the active
        // behaviours under the canvas are woken before the tracker.
        tracker = Node("ContextTracker", null).AddComponent<ContextTracker>();
        tracker.universalTrayAnimator = tray;
        tracker.gameObjects = new System.Collections.Generic.List<GameObject> { home, gallery, large };

        // The activator's own object stays active, so its Awake sets the singleton in the first
        // frame; only the view under it starts hidden.
        var activator = Node("FullScreen", null).AddComponent<FullScreenActivatorBehavior>();
        fullScreen = activator.fullScreenGameObject = Node("FullScreenView", activator.gameObject);
        Element<Image>("PhotoFullScreenPicture", Node("Canvas", fullScreen), 0.5f, 0.5f, 0, 0);
        fullScreen.SetActive(false);

        // The turntable: a 2D view, and a 3D view loaded from its prefab when toggled on.
        turnTable = Node("TurnTable", null).AddComponent<TurnTable3DToggle>();
        turnTable.toggle = Node("Toggle3D", turnTable.gameObject).AddComponent<Toggle>();
        turnTable.loadingWidget = Node("Loading", turnTable.gameObject);
        turnTable.loadingWidget.SetActive(false);
        turnTable.CanvasToDeactivate = Node("TurnTableCanvas", turnTable.gameObject);
        turnTable.TwoDObject = Node("TurnTable2D", turnTable.gameObject);
        turnTable.ThreeDObject = Node("TurnTableObjects", turnTable.gameObject);
        var load3D = turnTable.ThreeDObject.AddComponent<AutoLoadFromPrefabBehavior>();
        // The chained assignment sets both flags.
        load3D.autoLoad = load3D.async = true;
        // While inactive, its loader is not woken; Frame reaches it only once the object is
        // activated.
        turnTable.ThreeDObject.SetActive(false);
        // A clone of this prefab is named TurnTableObjects(Clone), the name the host looks for
        // under ThreeDObject.
        var modelPrefab = Node("TurnTableObjects", null);
        Node("Model", modelPrefab);
        Resources.Register("cameras/TurnTableObjects", modelPrefab);

        freeLook = Node("FreeLook", null).AddComponent<CinemachineFreeLook>();
        // Top, middle and bottom rig as height/radius: 600/400, 300/600 and 100/500.
        freeLook.m_Orbits = new[] { new CinemachineFreeLook.Orbit(600, 400), new CinemachineFreeLook.Orbit(300, 600), new CinemachineFreeLook.Orbit(100, 500) };
        freeLook.gameObject.AddComponent<TurnTableCameraBehavior>().freeLook = freeLook;
        var mainCamera = Node("MainCamera", null);
        brain = mainCamera.AddComponent<CinemachineBrain>();
        mainCamera.AddComponent<CinemachineBrainDeactivator>();
        hotspot = Node("Hotspot", canvas).AddComponent<AlignWith3DTarget>();
        hotspot.targetCamera = mainCamera.AddComponent<Camera>();
        hotspot.referenceTarget = Node("HotspotTarget", null, 100, 50).transform;

        video = Node("Video", null).AddComponent<VideoLoaderForDesktop>();
        // The player shares the loader's object, so its clock advances in that object's Update
        // once Play is called.
        video.videoPlayer = video.gameObject.AddComponent<VideoPlayer>();
        video.slider = Node("VideoSlider", video.gameObject).AddComponent<Slider>();
        video.videoNameInStreaming = "intro";
        video.length = 120;
        link = Node("Link", null).AddComponent<OpenUrlBehavior>();
        link.url = "https://example.org/showcase";
        movie = Node("Movie", null).AddComponent<FullScreenMovieCallerBehavior>();
    }

    static GameObject Node(string name, GameObject parent, float x = 0, float y = 0) {
        var node = new GameObject(name, typeof(RectTransform));
        // Parenting keeps the world position, so the local position is set after it; set before,
        // it would be rewritten relative to the parent.
        if (parent != null) node.transform.parent = parent.transform;
        node.transform.localPosition = new Vector3(x, y, 0);
        return node;
    }

    /// <summary>A UI element: its anchors pick how the tracker hides and shows it.</summary>
    static T Element<T>(string name, GameObject parent, float anchorX, float anchorY, float x, float y) where T : Component {
        var rect = (RectTransform)Node(name, parent, x, y).transform;
        rect.anchorMin = rect.anchorMax = new Vector2(anchorX, anchorY);
        rect.gameObject.AddComponent<CanvasRenderer>();
        return rect.gameObject.AddComponent<T>();
    }

    static HideShowBehavior Button(GameObject node, bool multiContext, string[] namesToShow, string[] namesToHide) {
        var button = node.AddComponent<HideShowBehavior>();
        button.IsMultiContext = multiContext;
        button.namesToShow = namesToShow;
        button.namesToHide = namesToHide;
        return button;
    }
}
