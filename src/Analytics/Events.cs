/*
 * Builds one analytics event per tracked player action and hands it to an Android plugin as JSON.
 * The constructor is run by the dependency container. It keeps the event factory and app id in
 * static fields and resolves the Unity activity and plugin class. It must therefore run before any
 * static tracking method is called, since until then _factory is null. Each public method creates
 * an event and sets its ID, name, category, screen and action-specific numbers, several read from
 * Root.Player, GameParameters or RoomManager. It then passes the event to Send, which makes one
 * static Java call per event.
 */
using ValviNia.Game;
using ValviNia.Game.Boosters;
using ValviNia.Model;
using ValviNia.Rooms;
using ValviNia.Signals;
using ValviNia.UI.Wheel;
using ValviNia.UI.Windows.Daily;
using UnityEngine;
using Zenject;
using Event = ValviNia.Analytics.Event;

namespace ValviNia.Analytics
{
    /// <summary>
    /// Трекинг ивентов
    /// </summary>
    public class Events
    {
        /// <summary>
        /// Id passed as the last argument of every plugin call in Send. Because it is static, it
        /// holds the value from the most recent constructor call.
        /// </summary>
        public static string App;
        /// <summary>
        /// Static so the static tracking methods can use it without an instance. Every one of them
        /// dereferences it, so none of them works until the constructor has run.
        /// </summary>
        private static Event.Factory _factory;
        /// <summary>
        /// Current Unity activity, looked up once in Initialize and passed to the plugin on every
        /// Send.
        /// </summary>
        private static AndroidJavaObject _activity;
        /// <summary>
        /// Java plugin class whose static forwarding method Send invokes; it is also set once in
        /// Initialize.
        /// </summary>
        private static AndroidJavaClass _activityStarter;

        /// <summary>
        /// Stores the container-supplied factory and id in the statics, then resolves the Android
        /// handles. The id arrives through the string instance bound in Installer.
        /// </summary>
        public Events(Event.Factory factory, string id)
        {
            _factory = factory;
            App = id;
            Initialize();
        }

        #region MITARO

        #region Screens and Navigation

        /// <summary>
        /// Click on the start-game button, tagged with the "level start" screen. StartGame sends
        /// the matching 2.2 event with the same count logic.
        /// </summary>
        public static void ClickStartGame()
        {
            var @event = _factory.Create();
            @event.ID = "2.1";
            @event.Name = "start game";
            @event.Category = "click start game";
            @event.Screen = "level start";
            var gamesPlayed = Root.Player.ClassicPlayed;
            // In Classic mode the count is the number of classic games played; otherwise it is all
            // games minus classic ones. With GamesPlayed 10 and ClassicPlayed 4, Classic reports 4
            // and any other mode 6. StartGame, EndGame and ExitLevel repeat this rule.
            @event.EventCount = GameParameters.Mode == GameMode.Classic ? gamesPlayed : Root.Player.GamesPlayed - gamesPlayed;
            Send(@event);
        }

        public static void DailyWindow()
        {
            var @event = _factory.Create();
            @event.ID = "10.18";
            @event.Name = "app daily bonus";
            @event.Category = "screen view";
            @event.Screen = "app daily bonus";
            Send(@event);
        }

        /// <summary>
        /// Reports which daily-bonus reward was granted. XP points carry 200, and attempts or a
        /// wheel spin carry 1, in EventValue. The Blender booster is counted in ItemOperations
        /// instead.
        /// </summary>
        public static void DailyBonus(DailyBonus.Reward reward)
        {
            var @event = _factory.Create();
            @event.ID = "10.19";
            @event.Name = "app daily bonus";
            @event.Category = "app gift";
            switch (reward) 
            {
                case UI.Windows.Daily.DailyBonus.Reward.Points:
                    @event.Label = "xp points";
                    @event.EventValue = 200;
                    break;
                case UI.Windows.Daily.DailyBonus.Reward.Life:
                    @event.Label = "attempts";
                    @event.EventValue = 1;
                    break;
                case UI.Windows.Daily.DailyBonus.Reward.Blender:
                    @event.Label = "Blender";
                    @event.ItemOperations = 1;
                    break;
                case UI.Windows.Daily.DailyBonus.Reward.FreeSpin:
                    @event.Label = "wheel spin";
                    @event.EventValue = 1;
                    break;
                // Unlisted rewards leave the method before Send, so no event is emitted for them.
                default:
                    return;
            }

            @event.Screen = "app daily bonus";
            Send(@event);
        }

        public static void WheelView()
        {
            var @event = _factory.Create();
            @event.ID = "10.20";
            @event.Name = "wheel of fortune";
            @event.Category = "screen view";
            @event.Screen = "wheel of fortune";
            Send(@event);
        }

        /// <summary>
        /// Maps a wheel result to a label and quantity. Attempts go in EventValue and boosters in
        /// ItemOperations, with the X2 variants reporting 2. Both empty sectors share the label
        /// "empty" and carry no quantity.
        /// </summary>
        public static void WheelReward(Wheel.Reward reward)
        {
            var @event = _factory.Create();
            @event.ID = "10.21";
            @event.Name = "wheel of fortune";
            @event.Category = "app reward";

            switch (reward)
            {
                case Wheel.Reward.Blender:
                    @event.Label = "Blender";
                    @event.ItemOperations = 1;
                    break;
                case Wheel.Reward.LifeX2:
                    @event.Label = "attempts";
                    @event.EventValue = 2;
                    break;
                case Wheel.Reward.TurnerX2:
                    @event.Label = "Turner";
                    @event.ItemOperations = 2;
                    break;
                case Wheel.Reward.Empty2:
                    @event.Label = "empty";
                    break;
                case Wheel.Reward.Pin:
                    @event.Label = "Pin";
                    @event.ItemOperations = 1;
                    break;
                case Wheel.Reward.Life:
                    @event.Label = "attempts";
                    @event.EventValue = 1;
                    break;
                case Wheel.Reward.Turner:
                    @event.Label = "Turner";
                    @event.ItemOperations = 1;
                    break;
                case Wheel.Reward.Empty1:
                    @event.Label = "empty";
                    break;
                // Rewards not listed above return here and send nothing.
                default:
                    return;
            }

            @event.Screen = "wheel of fortune";

            Send(@event);
        }

        /// <summary>
        /// Paid spin of the wheel. The argument goes into CoinOperations, and ShopEventsWatcher
        /// passes the spin's shop price, so it records the coins spent.
        /// </summary>
        public static void WheelSpinPay(int eventCoinOperations)
        {
            var @event = _factory.Create();
            @event.ID = "10.22";
            @event.Name = "wheel of fortune";
            @event.Category = "purchase";
            @event.Label = "wheel spin";
            @event.EventValue = 1;
            @event.CoinOperations = eventCoinOperations;
            @event.Screen = "wheel of fortune";
            Send(@event);
        }

        /// <summary>
        /// Click on the video offer in the coin store; Text1 names the ad plugin in use.
        /// </summary>
        public static void PaidAdShop(string pluginName)
        {
            var @event = _factory.Create();
            @event.ID = "10.23";
            @event.Name = "paid ad";
            @event.Category = "click";
            @event.Label = "start video";
            @event.Text1 = pluginName;
            @event.Screen = "coin store";
            Send(@event);
        }

        /// <summary>
        /// Coins granted after a video in the coin store, with the coin amount in CoinOperations.
        /// </summary>
        public static void PaidAdCoinReward(string pluginName, int coins)
        {
            var @event = _factory.Create();
            @event.ID = "10.24";
            @event.Name = "paid ad";
            @event.Category = "app reward";
            @event.Label = "get coins";
            @event.Text1 = pluginName;
            @event.CoinOperations = coins;
            @event.Screen = "coin store";
            Send(@event);
        }

        /// <summary>
        /// Ad playback start. Screen is chosen from the sender's type: the shop's free button or
        /// the daily-for-video window. Any other sender leaves Screen as the factory created it.
        /// </summary>
        public static void PaidAdStart(string pluginName, object sender)
        {
            var @event = _factory.Create();
            @event.ID = "10.25";
            @event.Name = "paid ad";
            @event.Category = "system";
            @event.Label = "start video";
            @event.Text1 = pluginName;
            if (sender is UI.Windows.Shop.FreeButton)
            {
                @event.Screen = "coin store";
            }

            if (sender is UI.Windows.DailyForVideoWindow)
            {
                @event.Screen = "app daily bonus";
            }

            Send(@event);
        }

        /// <summary>
        /// Uses the same screen selection as PaidAdStart, with the caller's result string as the
        /// label.
        /// </summary>
        public static void PaidAdFinish(string pluginName, object sender, string result)
        {
            var @event = _factory.Create();
            @event.ID = "10.26";
            @event.Name = "paid ad";
            @event.Category = "system";
            @event.Label = result;
            @event.Text1 = pluginName;
            if (sender is UI.Windows.Shop.FreeButton)
            {
                @event.Screen = "coin store";
            }

            if (sender is UI.Windows.DailyForVideoWindow)
            {
                @event.Screen = "app daily bonus";
            }

            Send(@event);
        }

        /// <summary>
        /// Click on the video offer in the daily-bonus window; unlike PaidAdShop, it sets no label.
        /// </summary>
        public static void PaidAdDaily(string pluginName)
        {
            var @event = _factory.Create();
            @event.ID = "10.27";
            @event.Name = "paid ad";
            @event.Category = "click";
            @event.Text1 = pluginName;
            @event.Screen = "app daily bonus";
            Send(@event);
        }

        /// <summary>
        /// Extra daily bonus granted after a video, counted as 1 in EventValue.
        /// </summary>
        public static void PaidAdDailyReward(string pluginName)
        {
            var @event = _factory.Create();
            @event.ID = "10.28";
            @event.Name = "paid ad";
            @event.Category = "app reward";
            @event.Label = "extra app daily bonus";
            @event.EventValue = 1;
            @event.Text1 = pluginName;
            @event.Screen = "app daily bonus";
            Send(@event);
        }

        public static void StartGame()
        {
            var @event = _factory.Create();
            @event.ID = "2.2";
            @event.Name = "start game";
            @event.Category = "start game";
            @event.Screen = "level";
            var gamesPlayed = Root.Player.ClassicPlayed;
            @event.EventCount = GameParameters.Mode == GameMode.Classic ? gamesPlayed : Root.Player.GamesPlayed - gamesPlayed;
            Send(@event);
        }

        /// <summary>
        /// End of a level, with the caller's reason as the label, points in EventValue and moves in
        /// Value2.
        /// </summary>
        public static void EndGame(string reason, int points, int moves)
        {
            var @event = _factory.Create();
            @event.ID = "2.3";
            @event.Name = "end game";
            @event.Category = "end game";
            @event.Screen = "level end";
            @event.Label = reason;
            @event.EventValue = points;
            @event.Value2 = moves;
            // Value3 is the game multiplier plus one, so a multiplier of 0 reports 1. The other
            // replays fields in this class use the same expression.
            @event.Value3 = GameParameters.Multiplier + 1;
            var gamesPlayed = Root.Player.ClassicPlayed;
            @event.EventCount = GameParameters.Mode == GameMode.Classic ? gamesPlayed : Root.Player.GamesPlayed - gamesPlayed;
            Send(@event);
        }

        /// <summary>
        /// Exit-level screen view carrying the same points, moves, replays and count fields as
        /// EndGame, but no reason.
        /// </summary>
        public static void ExitLevel(int points, int moves)  //xp poinst and moves info
        {
            var @event = _factory.Create();
            @event.ID = "2.4";
            @event.Name = "view exit level screen";
            @event.Category = "screen view";
            @event.Screen = "level exit";
            @event.EventValue = points;
            @event.Value2 = moves;
            @event.Value3 = GameParameters.Multiplier + 1;
            var gamesPlayed = Root.Player.ClassicPlayed;
            @event.EventCount = GameParameters.Mode == GameMode.Classic ? gamesPlayed : Root.Player.GamesPlayed - gamesPlayed;
            Send(@event);
        }

        /// <summary>
        /// View of the move store; unlike GetExtraMoves, it has no count or coin fields.
        /// </summary>
        public static void MoveStore(int moves)
        {
            var @event = _factory.Create();
            @event.ID = "3.1";
            @event.Name = "view move store";
            @event.Category = "screen view";
            @event.Label = "end moves";
            @event.Screen = "move store";
            @event.Value2 = moves;
            @event.Value3 = GameParameters.Multiplier + 1;
            Send(@event);
        }

        /// <summary>
        /// Extra moves bought for coins. EventValue holds the moves gained, CoinOperations the
        /// price, and Value2 the moves figure supplied by the caller.
        /// </summary>
        public static void GetExtraMoves(int movesCount, int price, int moves)
        {
            var @event = _factory.Create();
            @event.ID = "3.2";
            @event.Name = "get extra moves";
            @event.Category = "purchase";
            @event.Label = "end moves";
            @event.Screen = "move store";
            @event.EventValue = movesCount;
            @event.EventCount = Root.Player.Purchases.SoftBuyCount; //count of in game currency purchases
            @event.CoinOperations = price; //coins
            @event.Value2 = moves; //moves
            @event.Value3 = GameParameters.Multiplier + 1; //replays
            Send(@event);
        }

        /// <summary>
        /// One booster use in a level. ItemOperations is fixed at 1, and the booster enum name
        /// becomes the label.
        /// </summary>
        public static void UseItem(BoosterType booster, int usedCount, int moves)
        {
            var @event = _factory.Create();
            @event.ID = "4.1";
            @event.Name = "use item";
            @event.Category = "spend resource";
            @event.Label = booster.ToString();
            @event.Screen = "level";
            @event.EventCount = usedCount;
            @event.ItemOperations = 1;
            @event.Value2 = moves;
            @event.Value3 = GameParameters.Multiplier + 1;
            Send(@event);
        }

        /// <summary>
        /// Booster bought in the item store; ShopEventsWatcher.ReportBooster calls this with the
        /// shop price.
        /// </summary>
        public static void GetItem(BoosterType booster, int moves, int price)
        {
            var @event = _factory.Create();
            @event.ID = "4.2";
            @event.Name = "get item";
            @event.Category = "purchase";
            @event.Label = booster.ToString();
            @event.EventCount = Root.Player.Purchases.SoftBuyCount; //count of in game currency purchases
            @event.CoinOperations = price; //coins
            // Each purchase is recorded as 5 items, a fixed number not taken from the arguments.
            @event.ItemOperations = 5;
            @event.Value2 = moves; //moves
            // Outside the Game room the replays field is 0. ClickBuy and the transaction methods
            // use the same rule.
            @event.Value3 = RoomManager.Current.Id == RoomId.Game ? GameParameters.Multiplier + 1 : 0; //replays
            @event.Screen = "item store";
            Send(@event);
        }

        #endregion

        #region Purchases

        /// <summary>
        /// Click on a real-money coin pack, reported by ShopEventsWatcher at purchase start. Value6
        /// is the price of the item whose shortage opened the shop.
        /// </summary>
        public static void ClickBuy(string reason, int priceCents, int moves, int priceNeeded, string packetName)  //ClickBuyRealMoney
        {
            var @event = _factory.Create();
            @event.ID = "6.1";
            @event.Name = "click buy";
            @event.Category = "transaction";
            @event.Label = reason;
            @event.EventValue = priceCents; //price
            @event.Value2 = moves; //moves
            @event.Value3 = RoomManager.Current.Id == RoomId.Game ? GameParameters.Multiplier + 1 : 0; //replays
            @event.Value6 = priceNeeded;
            @event.Text1 = packetName; //pack name
            @event.Text2 = "bank";
            @event.Screen = "coin store";
            // Screen defaults to the coin store and is switched only for these three reasons. For
            // example, "get coins for moves" reports "level", while "get coins" and "get coins for
            // wheel of fortune" keep "coin store".
            switch (reason)
            {
                case "get coins for attempts":
                    @event.Screen = "attempt store";
                    break;
                case "get coins for moves":
                    @event.Screen = "level";
                    break;
                case "get coins for item":
                    @event.Screen = "item store";
                    break;
            }

            Send(@event);
        }

        public static void AppActivate()
        {
            var @event = _factory.Create();
            @event.ID = "10.3";
            @event.Name = "app activate";
            @event.Category = "system";
            @event.Screen = "system";
            Send(@event);
        }

        public static void AppDeactivate()
        {
            var @event = _factory.Create();
            @event.ID = "10.4";
            @event.Name = "app deactivate";
            @event.Category = "system";
            @event.Screen = "system";
            Send(@event);
        }

        public static void Settings()
        {
            var @event = _factory.Create();
            @event.ID = "10.5";
            @event.Name = "settings";
            @event.Category = "navigation";
            @event.Screen = "settings";
            Send(@event);
        }

        /// <summary>
        /// Tagged with the settings screen, unlike the activate and deactivate events, which use
        /// "system".
        /// </summary>
        public static void CloseApp()
        {
            var @event = _factory.Create();
            @event.ID = "10.6";
            @event.Name = "close app";
            @event.Category = "navigation";
            @event.Screen = "settings";
            Send(@event);
        }

        #endregion

        #region Authorization

        public static void AutoLogin(string label)
        {
            var @event = _factory.Create();
            @event.ID = "10.11";
            @event.Name = "auto login game services";
            @event.Category = "system";
            @event.Label = label;
            // EventValue is 1 while SocialPlatform.LoginedBefore is false and 0 once it is true;
            // ClickLogin uses the same flag.
            @event.EventValue = Social.SocialPlatform.LoginedBefore ? 0 : 1;
            @event.Screen = "game services";
            Send(@event);
        }

        public static void ClickLogin(string label)
        {
            var @event = _factory.Create();
            @event.ID = "10.13";
            @event.Name = "click login game services";
            @event.Category = "system";
            @event.Label = label;
            @event.EventValue = Social.SocialPlatform.LoginedBefore ? 0 : 1;
            @event.Screen = "game services";
            Send(@event);
        }

        /// <summary>
        /// Completed coin-pack purchase sent by ShopEventsWatcher. Price is the shop price times
        /// 100, amount is the coins in the pack, and EventCount is the player's transaction count.
        /// Text3 is the id string received with the purchase-end signal.
        /// </summary>
        public static void SuccessfulTransaction(string reason, int price, int amount, int moves, int priceNeeded, string packName, string orderNumber)
        {
            var @event = _factory.Create();
            @event.ID = "6.2";
            @event.Name = "successful transaction";
            @event.Category = "transaction";
            @event.Label = reason;
            @event.EventValue = price;
            @event.EventCount = Root.Player.Purchases.TransactionsCount;
            @event.CoinOperations = amount;
            @event.Value2 = moves;
            @event.Value3 = RoomManager.Current.Id == RoomId.Game ? GameParameters.Multiplier + 1 : 0; //replays
            @event.Value6 = priceNeeded;
            @event.Text1 = packName;
            @event.Text2 = "bank";
            @event.Text3 = orderNumber;
            @event.Screen = "coin store";
            // Uses the same screen mapping as ClickBuy, so a click and its outcome report the same
            // screen.
            switch (reason)
            {
                case "get coins for attempts":
                    @event.Screen = "attempt store";
                    break;
                case "get coins for moves":
                    @event.Screen = "level";
                    break;
                case "get coins for item":
                    @event.Screen = "item store";
                    break;
            }
            Send(@event);
        }

        /// <summary>
        /// Purchase that resets the game multiplier. It reuses ID 6.2 and the "successful
        /// transaction" name. It sets no label, coin, moves or replays fields, and it reports the
        /// "game screen" screen.
        /// </summary>
        public static void ZeroReplaysTransaction(int price, string packName, string orderNumber)
        {
            var @event = _factory.Create();
            @event.ID = "6.2";
            @event.Name = "successful transaction";
            @event.Category = "transaction";
            @event.EventValue = price;
            @event.EventCount = Root.Player.Purchases.TransactionsCount;
            @event.Text1 = packName;
            @event.Text2 = "bank";
            @event.Text3 = orderNumber;
            @event.Screen = "game screen";
            Send(@event);
        }

        /// <summary>
        /// Sent by ShopEventsWatcher for any purchase that ends without success. It carries the
        /// same fields and screen mapping as ClickBuy.
        /// </summary>
        public static void CanceledTransaction(string reason, int price, int moves, int priceNeeded, string packetName)
        {
            var @event = _factory.Create();
            @event.ID = "6.3";
            @event.Name = "canceled transaction";
            @event.Category = "transaction";
            @event.Label = reason;
            @event.EventValue = price;
            @event.Value2 = moves;
            @event.Value3 = RoomManager.Current.Id == RoomId.Game ? GameParameters.Multiplier + 1 : 0; //replays
            @event.Value6 = priceNeeded;
            @event.Text1 = packetName;
            @event.Text2 = "bank";
            @event.Screen = "coin store";
            switch (reason)
            {
                case "get coins for attempts":
                    @event.Screen = "attempt store";
                    break;
                case "get coins for moves":
                    @event.Screen = "level";
                    break;
                case "get coins for item":
                    @event.Screen = "item store";
                    break;
            }
            Send(@event);
        }

        /// <summary>
        /// Lives bought with coins. EventValue is the number of lives and Value2 the current
        /// lives-cooldown amount.
        /// </summary>
        public static void RestoreAttempts(int amount, int price, int cooldown)
        {
            var @event = _factory.Create();
            @event.ID = "5.1";
            @event.Name = "restore attempt";
            @event.Category = "purchase";
            @event.EventValue = amount;
            @event.EventCount = Root.Player.Purchases.SoftBuyCount; //count of in game currency purchases
            @event.CoinOperations = price; //coins
            @event.Value2 = cooldown;
            @event.Screen = "attempt store";
            Send(@event);
        }

        #endregion

        #region Achieves

        public static void AchieveGameServices()
        {
            var @event = _factory.Create();
            @event.ID = "10.15";
            @event.Name = "achieve game services";
            @event.Category = "screen view";
            @event.Screen = "game services";
            Send(@event);
        }

        /// <summary>
        /// View of a newly earned achievement, named in Text1.
        /// </summary>
        public static void Achievement(string name)
        {
            var @event = _factory.Create();
            @event.ID = "10.16";
            @event.Name = "achievements";
            @event.Category = "screen view";
            @event.Text1 = name;
            @event.Screen = "new achievement";
            Send(@event);
        }

        public static void ExitGameServices()
        {
            var @event = _factory.Create();
            @event.ID = "10.14";
            @event.Name = "click exit game services";
            @event.Category = "screen view";
            @event.Screen = "game services";
            Send(@event);
        }

        #endregion

        #region Base Events

        /// <summary>
        /// Loading-screen system event with ID 1.2; Run sends 1.1 on the same screen.
        /// </summary>
        public static void AppStart()
        {
            var @event = _factory.Create();
            @event.ID = "1.2";
            @event.Name = "appstart";
            @event.Category = "system";
            @event.Screen = "loading";
            Send(@event);
        }

        #endregion

        #endregion

        public static void Run()
        {
            var @event = _factory.Create();
            @event.ID = "1.1";
            @event.Name = "run";
            @event.Category = "system";
            @event.Screen = "loading";
            Send(@event);
        }

        /// <summary>
        /// Serializes the event with ToJson and forwards it, together with the activity and the App
        /// id, through a static call on the plugin class. The handles used here are set only by
        /// Initialize.
        /// </summary>
        static void Send(Event @event)
        {
            _activityStarter.CallStatic("forwardEventToMitaro", _activity, @event.ToJson(), App);
        }

        void Initialize()
        {
            // Reads the static currentActivity field of UnityPlayer, which is how Unity code
            // reaches the running Android activity.
            _activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            // Plugin class looked up by its Java name; Send calls its static method.
            _activityStarter = new AndroidJavaClass("com.mitaro.analytics.plugin.AnalyticsServiceTrigger");
        }
    }
}
