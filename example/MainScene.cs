/*
 * Builds the main scene whenever Game loads scene 1. Build first makes the data, event and service
 * objects. World then lays out the camera, ball, batsman, bowler, speedometer, road prefabs,
 * spawners and effects, and Ui fills the canvas with the main screen, every popup and the guides.
 * All three share Game's data assets and one inactive Prefabs holder for templates. World runs
 * before Ui because it returns the batsman that Ui gives the message popup to. The Bats and Balls
 * counts size every list that pairs bats or balls by index.
 */
using System;
using System.Linq;
using Coffee.UIExtensions;
using TeltaNex;
using UISystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Wiring;

namespace Example
{
    /// <summary>
    /// Scene 1: the data, the services, the pitch with batsman, bowler and ball, the roads with
    /// their ground and obstacles, the spawners and effects, and the main screen with every popup.
    /// </summary>
    public static class MainScene
    {
        /// <summary>
        /// Bat count shared by the bat templates, the per-bat trails and bursts and the shop's bat
        /// buttons; index i in each list belongs to bat i, so they must change together.
        /// </summary>
        const int Bats = 6;
        /// <summary>
        /// Ball count sizing the bowler's ball textures, the shop's ball buttons and the main
        /// challenge row's ball sprites, which line up by index.
        /// </summary>
        const int Balls = 18;
        // Roads run along +z: road n covers z from (n - 1) * RoadLength to n * RoadLength.
        const float RoadLength = 100;

        /// <summary>
        /// Game.Start calls this through the scene registration with that run's Game, so every
        /// object here reads the asset instances and server addresses of that run.
        /// </summary>
        public static void Build(Game g)
        {
            // Prefabs live under an inactive holder: they get no messages, their clones do.
            Transform prefabs = Go("Prefabs").transform;
            prefabs.gameObject.SetActive(false);

            Go("EventSystem").Add<EventSystem>();
            // Data takes Game's own asset instances, the ones Game.Screen reads its figures from;
            // Game.Screen prints those figures only while a Data component exists.
            Data data = Make<Data>("Data");
            data.sessionData = g.Session;
            data.remoteData = g.Remote;
            data.challengeData = g.Challenges;
            Make<GameEvents>("GameEvents");
            SplashScene.Audio();
            Make<FirebaseAnalyticsHandler>("FirebaseAnalytics");
            Make<TimeManager>("TimeManager").maxTimeInSeconds = 120;
            Make<LocalNotificationsHandler>("LocalNotifications").OfflineCoinsNotificationTime = 10;
            Make<IronSourceManager>("IronSource").AppKey = "teltanex-cricket";
            Make<AdsManager>("AdsManager");
            Purchaser purchaser = Make<Purchaser>("Purchaser");
            // Prices pair with priceFields by index, so prices[0] goes to
            // price_diamondpack1_Offline and prices[8] to price_starterpack_offline; both hold
            // nine entries and the loop counts prices, so a new price needs its field name at the
            // same index.
            string[] prices = { "₹ 80", "₹ 200", "₹ 400", "₹ 150", "₹ 50", "₹ 50", "₹ 150", "₹ 50", "₹ 250" };
            string[] priceFields = { "price_diamondpack1_Offline", "price_diamondpack2_Offline", "price_diamondpack3_Offline", "price_noAds_Offline",
                "price_crazyball_offline", "price_magicalbat_offline", "price_noball_offline", "price_arrowSlow_offline", "price_starterpack_offline" };
            for (int i = 0; i < prices.Length; i++)
                Set(purchaser, priceFields[i], prices[i]);
            FacebookLeaderBoard facebook = Make<FacebookLeaderBoard>("FacebookLeaderBoard");
            facebook.GlobalURL = g.Server.GlobalUrl;
            facebook.FriendsURL = g.Server.FriendsUrl;
            facebook.SubmitScoreURL = g.Server.SubmitScoreUrl;
            // Kept in a variable because Ui wires the play-games popup's two buttons to it.
            LeaderboardHandler playGames = Make<LeaderboardHandler>("LeaderboardHandler");
            ChallengesHandler challenges = Make<ChallengesHandler>("ChallengesHandler");
            // These are the same challenge and database instances that Game.LoadAssets also hands
            // to the session asset.
            challenges.allchallengeData = g.Challenges;
            challenges.gameDatabase = g.Database;
            Make<MoneyIncrementScript>("Cheats");

            // World must run first: it returns the batsman, whose MessagePopup Ui sets once the
            // message popup exists.
            Batsman batsman = World(prefabs);
            Ui(g, prefabs, facebook, playGames, batsman);
        }

        static Batsman World(Transform prefabs)
        {
            // The camera starts 4 up and 14 behind the origin, pitched 10 degrees down;
            // CameraStart copies that position and, two lines on, that rotation, so the pose is
            // kept on an object the camera doesn't move.
            GameObject cam = Go("Main Camera", null, new Vector3(0, 4, -14), "MainCamera");
            cam.transform.rotation = Quaternion.Euler(10, 0, 0);
            cam.Add<Camera>();
            CameraManager camera = cam.Add<CameraManager>();
            camera.InitialPos = Go("CameraStart", null, cam.transform.position).transform;
            camera.InitialPos.rotation = cam.transform.rotation;
            camera.MaxExpectedHeight = 200;
            camera.smoothening = 0.13f;
            Go("UI Camera", null, "AnotherMainCamera").Add<Camera>();
            Make<ShotEffectManager>("ShotEffects").CameraObject = cam.transform;

            // The pitch, and the ground behind it, up to the first road.
            Box(null, "Pitch", new Vector3(0, -0.5f, -30), new Vector3(800, 1, 60), "Ground");

            // One material serves the ball's collider and the bowler's ballPhysics, so a change to
            // its bounciness reaches both.
            PhysicMaterial ballPhysics = new PhysicMaterial("Ball") { bounciness = 0.4f };
            // The start point is where a bowler's hand would be at the crease: the Crease point's
            // z of 15 with the Hand offset (0.3, 2.2, 0) gives (0.3, 2.2, 15).
            GameObject ballGo = Go("Ball", null, new Vector3(0.3f, 2.2f, 15));
            ballGo.layer = 8; // the ball's own layer: the camera's line of sight looks past it
            // 1 << 8 is 256; its inverse keeps every layer bit but that one, so the camera's line
            // casts skip only layer 8.
            camera.LineCastMask = ~(1 << ballGo.layer);
            Rigidbody body = ballGo.Add<Rigidbody>();
            // Kinematic and without gravity, the ball isn't moved by the physics step at the
            // start; only changes to its transform or to these flags move it.
            body.isKinematic = true;
            body.useGravity = false;
            body.mass = 1;
            SphereCollider sphere = ballGo.Add<SphereCollider>();
            sphere.radius = 0.25f;
            sphere.material = ballPhysics;
            BallScript ball = ballGo.Add<BallScript>();
            ball._rigidbody = body;
            ball.MinCoinRange = 1;
            ball.MaxCoinRange = 5;
            // The ball's effects hang under the ball itself, while the bounce burst and bat flash
            // templates go to the prefab holder.
            ball.BallEffectsHandler = BallEffects(ballGo.transform, prefabs);
            GameObject floating = Go("FloatingDiamond", prefabs);
            floating.Add<GemCollectEffect>();
            ball.floatingDiamondPrefab = floating;
            camera.target = ballGo.transform;

            Batsman batsman = Batsman(prefabs);
            Bowler(ball, ballPhysics);

            SpeedometerHandler speedo = Make<SpeedometerHandler>("Speedometer");
            speedo.pingPongAngle = 30;
            speedo.DirectionMultiplier = 40;
            // Read as time and value pairs, this curve is a straight ramp from 0 to 1.
            speedo.curve = Curve(0, 0, 1, 1);
            speedo.arrowObject = Go("Arrow", speedo.transform).transform;
            // Nine section objects, paired by index with the nine slider sections made next.
            speedo.sectionSprites = Enumerable.Range(0, 9).Select(i => Go("Section" + i, speedo.transform)).ToArray();
            // The sections split -10 to 10 into nine bands, each 20/9 ≈ 2.22 wide: i = 0 covers
            // -10 to about -7.78, i = 4 covers about -1.11 to 1.11, and i = 8 ends at 10, so the
            // middle band sits on zero.
            speedo.sliderSections = Enumerable.Range(0, 9).Select(i => new SliderSection { min = -10 + i * 20 / 9f, max = -10 + (i + 1) * 20 / 9f, index = i }).ToArray();

            RoadManager roads = Make<RoadManager>("RoadManager");
            roads.DistanceBetweenRoad = RoadLength;
            // In the road scheme above, -RoadLength is where road 0 would start (z -100 to 0);
            // road 1 begins at z 0, where the pitch ground, 60 deep and centred at z -30, ends.
            roads.InitialDistance = -RoadLength;
            roads.NumberOfRoadblock = 10;
            roads.maximumEnable = 4;
            // One prefab per RoadType value, in the enum's order; a type without a case in Road
            // gets only its ground, trigger and collision object.
            roads.RoadBlocks = Enum.GetValues<RoadType>().Select(t => Road(t, prefabs)).ToArray();

            GameObject diamond = Go("Diamond", prefabs, "Diamond");
            SphereCollider diamondTrigger = diamond.Add<SphereCollider>();
            diamondTrigger.radius = 1.5f;
            diamondTrigger.isTrigger = true;
            DiamondPowerUp diamondPowerUp = diamond.Add<DiamondPowerUp>();
            diamondPowerUp.ThresholdDistance = 12;
            diamondPowerUp.MoveSpeed = 40;
            // The diamond and spring templates feed both spawners below, so changing either
            // changes what both place.
            GameObject spring = Box(prefabs, "Spring", Vector3.zero, new Vector3(4, 1.6f, 4), "Spring", true).gameObject;
            GameObject coin = Go("Coin", prefabs, "Coin");
            coin.Add<SphereCollider>().isTrigger = true;
            RotateItem coinSpin = coin.Add<RotateItem>();
            coinSpin.Axis = RotationAxes.Y;
            coinSpin.Speed = 5;
            BoxCollider board = Box(prefabs, "Board", Vector3.zero, new Vector3(8, 8, 2), "Board", true);
            BoardBreaking breaking = board.gameObject.Add<BoardBreaking>();
            breaking.BoardBreakingEffect = Particles(prefabs, "BoardPieces");
            breaking.BoardAnimator = board.gameObject.Add<Animator>();

            // Coin, diamond and board are templates under the inactive holder, and the spawner
            // keeps them to clone.
            ProjectileCollectiblesSpawningHandler collectibles = Make<ProjectileCollectiblesSpawningHandler>("Collectibles");
            collectibles.CoinPrefab = coin;
            collectibles.DiamomdPrefab = diamond;
            collectibles.FloatingBoard = board.gameObject;
            collectibles.DiamondRatio = 30;
            RandomPowerupSpawningHandler powerups = Make<RandomPowerupSpawningHandler>("Powerups");
            powerups.Powerups = new[] { diamond, spring };
            RandomlySpawnObject roadItems = Make<RandomlySpawnObject>("RoadItems");
            roadItems.P2 = diamond;
            roadItems.PowerUpObject = spring;

            GameWorldEffects effects = Make<GameWorldEffects>("WorldEffects");
            effects.distanceMarker = Marker("DistanceMarker", effects.transform);
            // NewBest hangs under the distance marker and starts off.
            Go("NewBest", effects.distanceMarker.transform).SetActive(false);
            effects.highestDistanceMarker = Marker("BestMarker", effects.transform);
            effects.dottedLine = Go("DottedLine", effects.transform);
            effects.highestDottedLine = Go("BestDottedLine", effects.transform);
            effects.coinScatter = Particles(effects.transform, "CoinScatter");
            effects.levelUp = Particles(effects.transform, "LevelUp");
            effects.perfect = Particles(effects.transform, "Perfect");
            effects.OnCharacterBuyEffect = Particles(effects.transform, "CharacterBought");
            effects.OnClaimChallengeRewardEffect = Particles(effects.transform, "RewardClaimed");
            effects.markerCurve = Curve(0, 0, 1, 1);
            return batsman;
        }

        /// <summary>
        /// A marker is an empty object with a TextMesh child named Text for its label in the world.
        /// </summary>
        static GameObject Marker(string name, Transform parent)
        {
            GameObject marker = Go(name, parent);
            Go("Text", marker.transform).Add<TextMesh>();
            return marker;
        }

        static BallParticleEffectsHandler BallEffects(Transform ball, Transform prefabs)
        {
            BallParticleEffectsHandler fx = Make<BallParticleEffectsHandler>("Effects", ball);
            // One trail and one first-bounce burst per bat (BatEffects.TrailIndex picks them).
            fx.TrailsContainer = Go("Trails", fx.transform).transform;
            fx.BurstEffectsContainer = Go("Bursts", fx.transform).transform;
            // Trail i and Burst i are made in the same pass, so child i of each container belongs
            // to bat i and both containers hold Bats children.
            for (int i = 0; i < Bats; i++)
            {
                Particles(fx.TrailsContainer, "Trail" + i);
                Particles(fx.BurstEffectsContainer, "Burst" + i);
            }
            fx.BallBounce = Particles(prefabs, "BounceBurst");
            fx.BatFlash = Particles(prefabs, "BatFlash");
            fx.DiamondCollect = Particles(fx.transform, "DiamondCollect");
            fx.PerfectHitEffect = Particles(fx.transform, "PerfectHit");
            fx.RegularHitEffect = Particles(fx.transform, "RegularHit");
            fx.BallTrail = Make<TrailRenderer>("Trail", fx.transform);
            fx.BallTrail.material = new Material(Shader.Find("Standard"));
            // A colour ramp over Villain's numeric values: value 0 gives (0, 1, 0.5), value 19
            // gives (1, 0, 0.5), and the values between blend red and green; the array holds one
            // colour per value, in enum order.
            fx.BallTrailColors = Enum.GetValues<Villain>().Select(v => new Color((int)v / 19f, 1 - (int)v / 19f, 0.5f)).ToArray();
            return fx;
        }

        static Batsman Batsman(Transform prefabs)
        {
            // The batsman root stands at z -4, between the stumps at z -5 and the ball's target
            // point at z -3.8.
            GameObject root = Go("Batsman", null, new Vector3(0, 0, -4));
            Batsman batsman = root.Add<Batsman>();
            // One bat template per bat index, each with Grip and Blade children and its own
            // BatEffects.
            batsman.batPrefabs = Enumerable.Range(0, Bats).Select(i =>
            {
                GameObject bat = Go("Bat" + i, prefabs);
                Go("Grip", bat.transform);
                Go("Blade", bat.transform, new Vector3(0, 0.5f, 0));
                // Each bat carries its own effects: its trail index and its swing particles.
                BatEffects effects = bat.Add<BatEffects>();
                effects.TrailIndex = i;
                effects.BatSwingEffects = Particles(bat.transform, "BatSwing");
                return bat;
            }).ToArray();
            // Each batsman walks in from the side to the crease.
            batsman.BatsmanObject = Enum.GetValues<Character>().Select(c =>
            {
                // Each character's object starts 12 to the side of the root, one per Character
                // value in enum order.
                GameObject go = Go("Batsman " + c, root.transform, new Vector3(-12, 0, 0));
                go.Add<Animator>();
                BatsmanControlling player = go.Add<BatsmanControlling>();
                player.wrist = Go("Wrist", go.transform, new Vector3(0.4f, 1.1f, 0)).transform;
                player.shotDelay = new[] { 0, 0.25f, 0.25f, 0.25f };
                return player;
            }).ToArray();
            return batsman;
        }

        static void Bowler(BallScript ball, PhysicMaterial ballPhysics)
        {
            GameObject root = Go("Bowler");
            Baller baller = root.Add<Baller>();
            baller.ballPhysics = ballPhysics;
            baller.Ball = ball;
            // The run-up starts at z 22 and ends at the crease at z 15, with the bowled end at
            // -5.5 behind the batsman and the ball's target at -3.8 in front of him.
            baller.BallerInitialPos = Go("RunUpStart", root.transform, new Vector3(0, 0, 22)).transform;
            baller.BallerDestinationPos = Go("Crease", root.transform, new Vector3(0, 0, 15)).transform;
            baller.BallerDestinationPosBowled = Go("BowledEnd", root.transform, new Vector3(0, 0, -5.5f)).transform;
            baller.BallDestinationPos = Go("BallAtBat", root.transform, new Vector3(0.35f, 1, -3.8f)).transform;
            baller.BallMaterial = new Material(Shader.Find("Standard"));
            baller.Balltexture = Enumerable.Range(0, Balls).Select(i => (Texture)Texture("Ball" + i)).ToArray();
            // The borders stand at x -400 and 400, the edges of the 800-wide pitch and road
            // grounds; each is 400 tall around y 266 (66 to 466) and 400 deep around z 260 (60 to
            // 460).
            baller.LeftBorder = Box(null, "LeftBorder", new Vector3(-400, 266, 260), new Vector3(1, 400, 400), "Untagged").transform;
            baller.RightBorder = Box(null, "RightBorder", new Vector3(400, 266, 260), new Vector3(1, 400, 400), "Untagged").transform;
            baller.StumpAnimator = Go("Stumps", null, new Vector3(0, 0, -5)).Add<Animator>();
            baller.Ballers = Enum.GetValues<Villain>().Select(v =>
            {
                // Each bowler stands at the run-up start, z 22, one per Villain value.
                GameObject go = Go("Bowler " + v, root.transform, new Vector3(0, 0, 22));
                go.Add<Animator>();
                BallerControlling bowler = go.Add<BallerControlling>();
                // The ball's height over the throw, times 8: out of the hand, down to the pitch, up to the bat.
                bowler.bowlingCurve = Curve(0, 0.27f, 0.6f, 0.1f, 1, 0.3f);
                bowler.BallParentObject = Go("Hand", go.transform, new Vector3(0.3f, 2.2f, 0)).transform;
                bowler.BallInitialPos = Go("BallInHand", bowler.BallParentObject).transform;
                return bowler;
            }).ToArray();
        }

        /// <summary>
        /// A road prefab: its ground, the PoolBlock trigger that recycles the road furthest behind
        /// the ball, and the obstacles of its kind. The trigger stands two roads past the road's far
        /// end, so a ball that bounces back off an obstacle still has two roads of ground behind it
        /// (of the five roads DoPolling keeps on, two lie ahead). The pitch ground before the roads
        /// is the starting area, so no road is a starting road.
        /// </summary>
        static GameObject Road(RoadType type, Transform prefabs)
        {
            Transform road = Go(type.ToString(), prefabs).transform;
            RoadBlockType block = road.gameObject.Add<RoadBlockType>();
            block.roadBlockType = type;
            // The ground spans local z 0 to 100 (centre 50, depth 100) and x -400 to 400, so roads
            // placed RoadLength apart join end to end.
            Box(road, "Ground", new Vector3(0, -0.5f, RoadLength / 2), new Vector3(800, 1, RoadLength), "Ground");
            // Centred at local z 310 and 10 deep, the trigger covers 305 to 315, beginning 205
            // past the road's far end at 100; being 4000 tall from y 0, it also meets a ball at
            // any height.
            Box(road, "PoolBlock", new Vector3(0, 2000, 3 * RoadLength + 10), new Vector3(800, 4000, 10), "PoolBlock", true);
            // The collision object sits mid-road at local z 50, 2 off the centre line.
            block.CollisionObject = Go("CollisionObject", road, new Vector3(2, 0, RoadLength / 2));

            // Obstacle positions are local to the road, so z runs 0 to 100 along it.
            switch (type)
            {
                case RoadType.City1:
                    Box(road, "Building", new Vector3(-30, 15, 30), new Vector3(20, 30, 20), "Buildings");
                    Box(road, "Hotel", new Vector3(35, 10, 70), new Vector3(20, 20, 20), "Hotel");
                    Tree(road, new Vector3(8, 10, 50));
                    break;
                case RoadType.City2:
                    Box(road, "PoliceStation", new Vector3(-28, 8, 40), new Vector3(16, 16, 16), "PoliceStation");
                    Box(road, "PoliceTower", new Vector3(25, 20, 80), new Vector3(6, 40, 6), "PoliceTower");
                    Car(road, "Car", 20);
                    break;
                case RoadType.City3:
                    Box(road, "Jail", new Vector3(-30, 8, 60), new Vector3(20, 16, 20), "Jail");
                    Box(road, "IceCream", new Vector3(12, 2, 30), new Vector3(4, 4, 4), "IceCream");
                    Box(road, "Bus", new Vector3(-6, 2, 70), new Vector3(3, 4, 10), "Bus");
                    break;
                case RoadType.BridgeWater:
                    Box(road, "River", new Vector3(0, -0.45f, 50), new Vector3(800, 1, 30), "River");
                    Car(road, "Truck", 80);
                    break;
                case RoadType.City4:
                    Box(road, "Shop", new Vector3(-25, 6, 50), new Vector3(14, 12, 14), "Shop");
                    Box(road, "Tower", new Vector3(30, 20, 20), new Vector3(20, 40, 20), "Buildings");
                    // The fan tops the tower: the tower is 40 tall and centred at y 20, so its
                    // roof is at 40 and the fan sits at 42.
                    Spin<RotateFans>(road, "Fan", new Vector3(30, 42, 20), 90);
                    break;
                case RoadType.Desert:
                    Box(road, "Stadium", new Vector3(-45, 10, 50), new Vector3(40, 20, 60), "Stadium");
                    Tree(road, new Vector3(10, 10, 70));
                    Go("Balloon", road, new Vector3(0, 25, 50)).Add<PingPongObject>();
                    break;
                case RoadType.Garden:
                    Tree(road, new Vector3(-9, 10, 30));
                    Tree(road, new Vector3(7, 10, 75));
                    Spin<RotateFans>(road, "Windmill", new Vector3(-40, 15, 60), 60);
                    Bird(road);
                    break;
                case RoadType.Market:
                    Box(road, "Stall", new Vector3(25, 5, 40), new Vector3(12, 10, 12), "Shop");
                    Box(road, "IceCream", new Vector3(-10, 2, 60), new Vector3(4, 4, 4), "IceCream");
                    Car(road, "Car", 50);
                    Spin<RotateItem>(road, "Sign", new Vector3(20, 12, 40), 2);
                    break;
            }
            return road.gameObject;
        }

        /// <summary>
        /// Axis and Speed are set by name, so any T with members of those names works; this helper
        /// always spins around Z, where the coin turns around Y.
        /// </summary>
        static void Spin<T>(Transform road, string name, Vector3 position, float speed) where T : MonoBehaviour
        {
            T spin = Go(name, road, position).Add<T>();
            Set(spin, "Axis", RotationAxes.Z);
            Set(spin, "Speed", speed);
        }

        /// <summary>A tree set on the ground below it (PlaceOnGround), its trunk above its root.</summary>
        static void Tree(Transform road, Vector3 position)
        {
            GameObject tree = Go("Tree", road, position);
            // ~0 sets every bit, so the mask takes every layer.
            tree.Add<PlaceOnGround>().mask = ~0;
            // The trunk is 5 tall and centred 3 up, so it spans 0.5 to 5.5 above the tree's root.
            Box(tree.transform, "Trunk", new Vector3(0, 3, 0), new Vector3(2, 5, 2), "Trees");
        }

        /// <summary>A vehicle crossing the road from its start point to a CarLimit trigger.</summary>
        static void Car(Transform road, string tag, float z)
        {
            // The limit, the vehicle and its start point lie on one line along x at the given z:
            // the limit at -60, the vehicle at 40 and the start point at 60.
            Box(road, tag + "Limit", new Vector3(-60, 1, z), new Vector3(2, 6, 10), "CarLimit", true);
            BoxCollider car = Box(road, tag, new Vector3(40, 1, z), new Vector3(4, 2, 2), tag);
            // Kinematic, so the physics step doesn't push it; only code moves it.
            car.gameObject.Add<Rigidbody>().isKinematic = true;
            VehicleMove move = car.gameObject.Add<VehicleMove>();
            move.isRight = true;
            move.StarPoint = Go(tag + "Start", road, new Vector3(60, 1, z)).transform;
        }

        static void Bird(Transform road)
        {
            // The fly limit spans the whole width at the road's far end, z 100, and is 20 tall
            // around y 30, the bird's height; the bird and its start point sit at z 10.
            Box(road, "FlyLimit", new Vector3(0, 30, RoadLength), new Vector3(800, 20, 2), "FlyLimit", true);
            GameObject bird = Go("Bird", road, new Vector3(0, 30, 10));
            bird.Add<Rigidbody>().isKinematic = true;
            bird.Add<SphereCollider>().isTrigger = true;
            FlyMovement fly = bird.Add<FlyMovement>();
            fly.StarPoint = Go("BirdStart", road, new Vector3(0, 30, 10)).transform;
            fly.InitalPos = new Vector3(0, 30, 10);
            fly.SpeedRangeMin = 2;
            fly.SpeedRangeMax = 5;
        }

        static void Ui(Game g, Transform prefabs, FacebookLeaderBoard facebook, LeaderboardHandler playGamesHandler, Batsman batsman)
        {
            Transform canvas = Go("Canvas").transform;
            ViewController vc = canvas.gameObject.Add<ViewController>();
            T Popup<T>(PopupName name, string title = null, string close = "Hide") where T : Popup
                => SplashScene.Popup<T>(canvas, vc, name, title, close);
            // Label's default text "0" starts counters at zero; Game.Texts prefixes a text that
            // has no letters with its object's name, so a Diamonds label prints as "Diamonds 0".
            Text Label(Component parent, string name, string text = "0") => Text(parent.transform, name, text);

            // Built first because the rosters and the batsman take it as their MessagePopup; its
            // text starts empty, so Game.Texts skips it until something sets it.
            PopupMessage message = Popup<PopupMessage>(PopupName.Message);
            message.MessageText = Label(message, "Message", "");

            // The main screen.
            ScreenMainMenu menu = Make<ScreenMainMenu>("MainMenu", canvas);
            menu.screenName = ScreenName.Main;
            vc.screens.Add(menu);
            menu.upgrades = Upgrades(menu.transform);
            menu.headerInfo = Make<Module>("HeaderInfo", menu.transform);
            menu.menuButtons = Make<Module>("MenuButtons", menu.transform);
            // Each button is named after a popup and calls ShowPopup on the view controller; the
            // About popup's page buttons follow the same pattern.
            foreach (string p in new[] { "Settings", "Challenges", "Characters", "Shop", "IAPStore", "FacebookLeaderboard", "About" })
                Button(menu.menuButtons.transform, p, vc, "ShowPopup");
            // The ball counter is also the wicket holder, a button calling OnWicketHolder on the
            // menu.
            menu.wicketHolder = Button(menu.transform, "BallCounter", menu, "OnWicketHolder").gameObject;
            menu.ChallengesMarker = Go("ChallengesMarker", menu.transform);
            Text(menu.ChallengesMarker.transform, "Label", "Challenge done!");
            menu.ChallengesMarker.SetActive(false); // lit by CheckForChallengeMarker
            ModuleIAPCounters counters = Make<ModuleIAPCounters>("PowerCounters", menu.transform);
            counters.SlowZoneParent = Go("ZoneSlow", counters.transform);
            counters.txt_SlowZoneCount = Label(counters.SlowZoneParent.transform, "ZoneSlow");
            counters.CrazyBallParent = Go("CrazyBall", counters.transform);
            counters.txt_CrazyBall = Label(counters.CrazyBallParent.transform, "CrazyBall");
            counters.MagicalBatParent = Go("MagicalBat", counters.transform);
            counters.txt_MagicalBat = Label(counters.MagicalBatParent.transform, "MagicalBat");
            Rect(menu.transform, "Slider").gameObject.Add<RectMover>();

            PopupSettings settings = Popup<PopupSettings>(PopupName.Settings, "Settings", "OnHome");
            settings.off = Sprite("off");
            settings.on = Sprite("on");
            settings.soundButton = Button(settings.transform, "Sound", settings, "OnToggleSound");
            settings.musicButton = Button(settings.transform, "Music", settings, "OnToggleMusic");
            settings.coinCount = Label(settings, "Diamonds");
            // facebookButton holds the Text inside the login button, not the button, and starts as
            // "Login".
            settings.facebookButton = Label(Button(settings.transform, "Facebook", settings, "OnFacebookLogin"), "Label", "Login");
            Button(settings.transform, "GooglePlayGames", settings, "OnGooglePlayGames");

            PopupsChallenges challenges = Popup<PopupsChallenges>(PopupName.Challenges, "Challenges", "OnHome");
            challenges.coinCount = Label(challenges, "Diamonds");
            challenges.ChallenegesContainer = Go("List", challenges.transform).transform;
            challenges.allchallengeData = g.Challenges;
            // Row templates sit under the prefab holder; the game-over popup reuses this challenge
            // row.
            challenges.challenegeItem = ChallengeRow(prefabs);
            challenges.mainChallenegeItem = MainChallengeRow(prefabs);

            PopupCharacters characters = Popup<PopupCharacters>(PopupName.Characters, "Characters", "OnHome");
            characters.coinCount = Label(characters, "Diamonds");
            characters._Friends = Button(characters.transform, "BatsmenTab", characters, "OnSelect");
            characters._Enemies = Button(characters.transform, "BowlersTab", characters, "OnSelect");
            ModuleFriendSelection friends = Make<ModuleFriendSelection>("Batsmen", characters.transform);
            // One roster entry per Character name in enum order; the villains get one per Villain
            // name.
            friends.friends = Enum.GetNames<Character>().Select(n => RosterEntry(friends, n)).ToArray();
            friends.MessagePopup = message;
            ModuleVillainSelection villains = Make<ModuleVillainSelection>("Bowlers", characters.transform);
            villains.villains = Enum.GetNames<Villain>().Select(n => RosterEntry(villains, n)).ToArray();
            villains.MessagePopup = message;
            foreach (Module roster in new Module[] { friends, villains })
            {
                // Set by name on both rosters; read as time and value pairs, the scale rises from
                // 1 to 1.2 at the midpoint and returns to 1.
                Set(roster, "scaleCurve", Curve(0, 1, 0.5f, 1.2f, 1, 1));
                Set(roster, "RegularSprite", Sprite("Regular"));
                Set(roster, "LockedSprite", Sprite("Locked"));
            }
            characters.friendSelection = friends;
            characters.villainSelection = villains;

            PopupShop shop = Popup<PopupShop>(PopupName.Shop, "Shop", "OnHome");
            shop.coinCount = Label(shop, "Diamonds");
            shop._Bat = Button(shop.transform, "BatsTab", shop, "OnSelect");
            shop._Ball = Button(shop.transform, "BallsTab", shop, "OnSelect");
            BatChangeRenderImage preview = Make<BatChangeRenderImage>("BatPreview", shop.transform);
            preview.wrist = Go("Wrist", preview.transform).transform;
            ModuleBatSelection bats = Make<ModuleBatSelection>("Bats", shop.transform);
            bats.batPreview = preview;
            bats.bats = Enumerable.Range(0, Bats).Select(i =>
            {
                // Each bat button calls OnSelectBat on the module, with its selection mark as
                // child 0.
                GameObject bat = Button(bats.transform, "Bat" + i, bats, "OnSelectBat").gameObject;
                Selected(bat, "bat " + i + " selected");
                return bat;
            }).ToArray();
            ModuleBallSelection balls = Make<ModuleBallSelection>("Balls", shop.transform);
            balls.balls = Enumerable.Range(0, Balls).Select(i =>
            {
                GameObject ball = Button(balls.transform, "Ball" + i, balls, "OnSelectBall").gameObject;
                Selected(ball, "ball " + i + " selected");
                // The lock is added after the selection mark, so the mark stays child 0.
                Go("Lock", ball.transform).Add<Image>();
                return ball;
            }).ToArray();
            shop.batSelection = bats;
            shop.ballSelection = balls;

            PopupGameOver gameOver = Popup<PopupGameOver>(PopupName.GameOver, null, null);
            gameOver.title = Label(gameOver, "Title", "");
            gameOver.earningText = Label(gameOver, "Earning", "");
            gameOver.collectButton = Button(gameOver.transform, "Collect", gameOver, "OnCollect").gameObject;
            gameOver.collectText = Label(gameOver.collectButton.transform, "Label", "");
            gameOver.collectDoubleButton = Button(gameOver.transform, "Double", gameOver, "OnCollectDouble").gameObject;
            gameOver.collectDoubleText = Label(gameOver.collectDoubleButton.transform, "Label", "");
            gameOver.coinCount = Label(gameOver, "Diamonds");
            gameOver.ChallenegesContainer = Go("Challenges", gameOver.transform).transform;
            gameOver.allchallengeData = g.Challenges;
            // The same row template as the challenges popup.
            gameOver.challenegeItem = challenges.challenegeItem;

            PopupLevelUp levelUp = Popup<PopupLevelUp>(PopupName.LevelUp, "Level up!", null);
            levelUp.level = Label(levelUp, "Level");
            levelUp.strength = Label(levelUp, "Strength", "");
            levelUp.currency = Label(levelUp, "Currency", "");
            levelUp.coinCount = Label(levelUp, "Diamonds");

            PopupWatchWicketAd watchAd = Popup<PopupWatchWicketAd>(PopupName.WatchWicketAd);
            watchAd.Description_Text = Label(watchAd, "Description", "");
            watchAd.YesBtn = Button(watchAd.transform, "Yes", watchAd, "OnYes");
            Label(Popup<PopupWicketBarFull>(PopupName.WicketBarFull), "Body", "Your overs are full. Go and play!");

            PopupOfflineEarning offline = Popup<PopupOfflineEarning>(PopupName.OfflineEarning, "Welcome back", null);
            offline.earningText = Label(offline, "Earning", "");
            offline.collectButton = Button(offline.transform, "Collect", offline, "OnCollect").gameObject;
            offline.collectText = Label(offline.collectButton.transform, "Label", "");
            offline.collectDoubleButton = Button(offline.transform, "Double", offline, "OnCollectDouble").gameObject;
            offline.collectDoubleText = Label(offline.collectDoubleButton.transform, "Label", "");
            offline.coinCount = Label(offline, "Diamonds");

            PopupIAPShop store = Popup<PopupIAPShop>(PopupName.IAPStore, "Store", "OnHome");
            store.Content = Rect(store.transform, "Content");
            // Every public Text field of the store gets a label named after the field with any
            // "_Text" removed; coinCount starts at "0" and the rest start empty, and Game.Texts
            // skips them until the popup fills them.
            foreach (System.Reflection.FieldInfo f in typeof(PopupIAPShop).GetFields().Where(f => f.FieldType == typeof(Text)))
                f.SetValue(store, Label(store.Content, f.Name.Replace("_Text", ""), f.Name == "coinCount" ? "0" : ""));
            store.Free_Gems_Button = Button(store.Content, "FreeGems", store, "ViewAd");
            // Each buy button is named after the store method it calls.
            foreach (string buy in new[] { "Buy80Coins", "Buy500Coins", "Buy1200Coins", "BuyMagicalBat", "BuyCrazyBall", "BuyNoball", "BuyNoAds", "BuyStarterPack", "BuyArrowSlow" })
                Button(store.Content, buy, store, buy);

            // The splash scene's helper builds the info pages that the About popup's buttons open,
            // on this same canvas.
            SplashScene.InfoPages(canvas, vc);

            PopupRateUs rateUs = Popup<PopupRateUs>(PopupName.RateUs, "Enjoying the game? Rate us!", "OnCancel");
            // Any change of the toggle calls OnDontshowmeagain, whatever its new value;
            // DontShowMeAgain is the field a "toggle PopupRateUs DontShowMeAgain" command reads
            // through Wiring.Field.
            rateUs.DontShowMeAgain = Toggle(rateUs.transform, "DontShowMeAgain", on => rateUs.OnDontshowmeagain());
            Button(rateUs.transform, "RateUs", rateUs, "OnRateUs");

            PopupFaceookLeaderboard board = Popup<PopupFaceookLeaderboard>(PopupName.FacebookLeaderboard, "Leaderboard", "OnHome");
            board.coinCount = Label(board, "Diamonds");
            board.LoginScreen = Go("LoginScreen", board.transform);
            Label(board.LoginScreen.transform, "Body", "Log in with Facebook to see how your friends score.");
            Button(board.LoginScreen.transform, "Login", board, "OnFacebookLogin");
            board.LeaderBoardScreen = Go("Boards", board.transform);
            board.Btn_Friends = Button(board.LeaderBoardScreen.transform, "FriendsTab", board, "OnSelect");
            board.Btn_Global = Button(board.LeaderBoardScreen.transform, "GlobalTab", board, "OnSelect");
            // One row template serves both boards.
            LeaderboardItem row = LeaderboardRow(prefabs);
            ModuleFriendsLeaderboard friendsBoard = Make<ModuleFriendsLeaderboard>("Friends", board.LeaderBoardScreen.transform);
            friendsBoard.leaderboardItem = row;
            friendsBoard.content = Go("List", friendsBoard.transform).transform;
            ModuleGlobalLeaderboard globalBoard = Make<ModuleGlobalLeaderboard>("Global", board.LeaderBoardScreen.transform);
            globalBoard.leaderboardItem = row;
            globalBoard.content = Go("List", globalBoard.transform).transform;
            // The chained assignments give the popup and the leaderboard component the same two
            // module objects.
            board.FriendsModule = facebook.Friends = friendsBoard;
            board.GlobalModule = facebook.Global = globalBoard;

            // The popups without a class of their own.
            Popup noBalls = Popup<Popup>(PopupName.NoEnoughBalls, "No balls left");
            Label(noBalls, "Body", "Wait for the balls to come back, or watch an ad for more overs.");
            Popup playGames = Popup<Popup>(PopupName.GooglePlayGames, "Google Play Games");
            // Game.FindTarget rejects a call to a method on this handler while every button
            // calling that method is hidden or not interactable, so calling ShowLeaderBoard or
            // SignOut needs this popup open.
            Button(playGames.transform, "ShowLeaderboard", playGamesHandler, "ShowLeaderBoard");
            Button(playGames.transform, "SignOut", playGamesHandler, "SignOut");
            Popup about = Popup<Popup>(PopupName.About, "About");
            foreach (string page in new[] { "HowToPlay", "TermsConditions", "AboutUs", "EULA", "PrivacyPolicy", "Disclaimer" })
                Button(about.transform, page, vc, "ShowPopup");
            Popup starterPack = Popup<Popup>(PopupName.StarterPack, "Starter pack");
            Label(starterPack, "Body", "Cash, diamonds and more overs in one pack.");
            // This calls the store's BuyStarterPack, the same method as the store's own button, so
            // Game.FindTarget's button check passes when either popup shows its button.
            Button(starterPack.transform, "Buy", store, "BuyStarterPack");
            Label(Popup<Popup>(PopupName.Exit, "Exit"), "Body", "Do you want to leave the game?");

            Guides(canvas);
            // The modules' panels play their show and hide animations (Animatable.ShowAnimation).
            foreach (Module module in canvas.GetComponentsInChildren<Module>(true))
                module.animator = module.gameObject.Add<Animator>();
            GameObject fade = Go("BlackFade", canvas);
            // Fully transparent at the start.
            fade.Add<Image>().color = new Color(0, 0, 0, 0);
            fade.Add<BlackFade>();
            // Set last, once the message popup exists.
            batsman.MessagePopup = message;
        }

        static ModuleUpgrade Upgrades(Transform parent)
        {
            ModuleUpgrade module = Make<ModuleUpgrade>("Upgrades", parent);
            module.HzGrp = module.gameObject.Add<HorizontalLayoutGroup>();
            module.VideoRandomNumber = 5;
            // about is indexed by the upgrade's numeric value, so the text at position i goes with
            // the Upgrade whose value is i.
            string[] about = { "Hits the ball higher by", "Sends the ball faster by", "Bounces the ball higher by", "Earns offline money faster by" };
            module.upgradeUI = Enum.GetValues<Upgrade>().Select(u =>
            {
                // The select button on the screen, and the panel it opens with the apply button.
                Button select = Button(module.transform, u.ToString(), module, "OnSelectUpgrade");
                // The select button goes into the module field named after the upgrade,
                // lower-cased, plus Btn: Upgrade.Power gives powerBtn.
                Set(module, u.ToString().ToLower() + "Btn", select);
                GameObject marker = Go("Marker", select.transform);
                Go("VideoBadge", marker.transform);
                GameObject holder = Go(u + "Panel", module.transform);
                holder.Add<Animatable>();
                // The panel starts off; its apply button calls OnApplyUpgrade and carries a Paid
                // child holding the cost and a Video child.
                holder.SetActive(false);
                Button apply = Button(holder.transform, "Apply", module, "OnApplyUpgrade");
                apply.gameObject.Add<UIShiny>();
                GameObject paid = Go("Paid", apply.transform);
                Text(Go("Video", apply.transform).transform, "Label", "Free with a video");
                return new UpgradeUI
                {
                    holder = holder,
                    titleText = Text(holder.transform, "Title"),
                    descriptionText = Text(holder.transform, "Description"),
                    upgradeCostText = Text(paid.transform, "Cost"),
                    descriptionPrefixText = about[(int)u],
                    descriptionPostfixText = "",
                    title = u.ToString(),
                    upgrade = u,
                    button = apply.gameObject,
                    Marker = marker,
                    moduleUpgrade = module
                };
            }).ToArray();
            return module;
        }

        /// <summary>
        /// A roster entry as ModuleFriendSelection and ModuleVillainSelection read it: 0 selected
        /// highlight, 1 buy button with its price, 2 selected tag, 3 select button, 4 lock.
        /// </summary>
        static GameObject RosterEntry(Module roster, string name)
        {
            GameObject entry = Go(name, roster.transform);
            entry.Add<Image>();
            // Children are made in the order the rosters read them by index, so none may be
            // reordered; child 0 is the highlight, hidden.
            Go("Highlight", entry.transform).SetActive(false);
            // Child 1, the buy button, whose price text is named after the entry and stays empty
            // until filled.
            Text(Button(entry.transform, "Buy", roster, "OnBuyCharacter").transform, name, "");
            // Child 2, the selected tag, made with no target or method and hidden.
            Button tag = Button(entry.transform, "SelectedTag");
            Text(tag.transform, "Label", name + " selected");
            tag.gameObject.SetActive(false);
            // Child 3, the select button, then child 4, the lock.
            Button(entry.transform, "Select", roster, "OnSelectCharacter");
            Image(entry.transform, "Lock");
            return entry;
        }

        /// <summary>The selection mark (child 0), hidden until the module marks it.</summary>
        static void Selected(GameObject item, string text)
        {
            // Made before any other child of the item, so it is child 0.
            GameObject mark = Go("Selected", item.transform);
            Text(mark.transform, "Label", text);
            mark.SetActive(false);
        }

        static ChallenegeItem ChallengeRow(Transform prefabs)
        {
            ChallenegeItem row = Make<ChallenegeItem>("ChallengeRow", prefabs);
            row.txtChallenegeInfo = Text(row.transform, "Info");
            row.progressSlider = Make<Slider>("Progress", row.transform);
            row.DiamondCount = Text(row.transform, "Diamonds");
            row.TrophyCount = Text(row.transform, "Trophies");
            row.RegionChallengeInfo = Go("Progress", row.transform);
            row.ProgressValueText = Text(row.RegionChallengeInfo.transform, "Progress");
            row.RegionClaimRewards = Go("Claim", row.transform);
            // The claim button calls ClaimReward on the row itself.
            Text(Button(row.RegionClaimRewards.transform, "Claim", row, "ClaimReward").transform, "Label", "Claim");
            row.RegionStopWatch = Go("StopWatch", row.transform);
            row.ChallengeTime = Text(row.RegionStopWatch.transform, "TimeLeft");
            return row;
        }

        static MainChallenegeItem MainChallengeRow(Transform prefabs)
        {
            MainChallenegeItem row = Make<MainChallenegeItem>("MainChallengeRow", prefabs);
            row.txtChallenegeInfo = Text(row.transform, "Info");
            row.progressSlider = Make<Slider>("Progress", row.transform);
            row.ProgressValueText = Text(row.transform, "Progress");
            row.NextBallSprite = Image(row.transform, "NextBall");
            // One sprite per ball index, Balls in all.
            row.BallSprites = Enumerable.Range(0, Balls).Select(i => Sprite("Ball" + i)).ToArray();
            return row;
        }

        static LeaderboardItem LeaderboardRow(Transform prefabs)
        {
            LeaderboardItem row = Make<LeaderboardItem>("LeaderboardRow", prefabs);
            row.txtSequence = Text(row.transform, "Rank");
            row.UserImage = Image(row.transform, "Picture");
            row.txtPlayerName = Text(row.transform, "Name");
            row.txtPlayerRank = Text(row.transform, "Points");
            return row;
        }

        /// <summary>The guide screens, in TutorialsHandler's order, each with its action button.</summary>
        static void Guides(Transform canvas)
        {
            TutorialsHandler guides = Make<TutorialsHandler>("Guides", canvas);
            guides.Overlay = Image(guides.transform, "Overlay");
            // Fully transparent at the start.
            guides.Overlay.color = new Color(0, 0, 0, 0);
            // Each row holds a screen's name, its text and the TutorialsHandler method its action
            // button calls; the rows' order becomes TutorialScreens' order.
            string[,] screens =
            {
                { "BatSwing", "Tap to swing the bat.", "OnBatSwingAction" },
                { "PerfectSwing", "Tap while the arrow points straight for a perfect shot.", "OnPerfectSwingAction" },
                { "Bounce", "Tap to bounce the ball further.", "OnBounceAction" },
                { "ShopBat", "Pick a new bat.", "OnShopBatAction" },
                { "ShopBall", "Pick a new ball.", "OnBallShopAction" },
                { "Upgrade", "Upgrade your power to hit further.", "OnUpgradeAction" },
                { "NoEnoughBalls", "Balls come back over time, or watch an ad for more.", "OnNoEnoughBallsAction" },
            };
            // Sized from the table's rows, seven here.
            guides.TutorialScreens = new GameObject[screens.GetLength(0)];
            for (int i = 0; i < screens.GetLength(0); i++)
            {
                GameObject screen = Go(screens[i, 0], guides.transform);
                Text(screen.transform, "Text", screens[i, 1]);
                Button(screen.transform, "Action", guides, screens[i, 2]);
                // Screens start off; Game.Screen prints a guide only while its screen is active in
                // the hierarchy.
                screen.SetActive(false);
                guides.TutorialScreens[i] = screen;
            }
        }
    }
}
