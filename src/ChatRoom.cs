/*
 * Connects the player to an IRC server and tracks four channels: a broadcast channel, a numbered
 * general channel, a country channel and a guild channel. initialize must run first, because it
 * copies preferences from the DatabaseManager and creates the chat logs that connect, Update and
 * the event handlers write to. connect builds a fresh IrcClient, logs in, joins the channels and
 * hooks onRawMessage, onNames and onError. Update then polls the client every frame, so those
 * handlers run from Update. Incoming text is decoded by ChatTemplate.unwarp, filtered by the hide
 * flags, stored in the matching log and signalled through the Trigger fields.
 */
using UnityEngine;
using System;
using yIRC;

public class ChatRoom : MonoBehaviour, IrcClient.IListConsumer<ChannelInfo>
{
    /// <summary>
    /// Set only by initialize; until then the name properties return their fallback values.
    /// </summary>
    private DatabaseManager dbManager;
    /// <summary>
    /// Null until the first connect, which isConnected checks; each connect that passes its early
    /// return replaces it with a new client.
    /// </summary>
    private IrcClient irc;

    public readonly string broadcastChannel = "#broadcast";
    public bool silent;
    public bool hideJoinLeaveMessage;
    public bool hideNewDinoMessage;
    public bool hideHocEnhanceMessage;
    /// <summary>
    /// initialize forces this into the "#CH" plus three characters form, and joinChannel replaces
    /// it whenever a six-character name is joined.
    /// </summary>
    public string currentChannel;

    /// <summary>
    /// connect sets this to checkConnectionPeriod and resetTimer sets it to the given value.
    /// </summary>
    private float connectionTimer = -1.0f; // < 0 means stop checking

    /// <summary>
    /// Indexed like the channel codes in sendMessage and nameCnt: 0 general, 1 country, 2 guild;
    /// broadcast messages have no log. Entries stay null until initialize creates them.
    /// </summary>
    public ChatLog[] chatLog = new ChatLog[3];
    /// <summary>
    /// Turned on for every displayed incoming message on any channel, and for the king welcome in
    /// connect.
    /// </summary>
    public CoroutineUtility.Trigger newMessageArrived = new CoroutineUtility.Trigger();
    public CoroutineUtility.Trigger generalMessageNotification = new CoroutineUtility.Trigger();
    public CoroutineUtility.Trigger countryMessageNotification = new CoroutineUtility.Trigger();
    public CoroutineUtility.Trigger guildMessageNotification = new CoroutineUtility.Trigger();
    public CoroutineUtility.Trigger broadcastMessageNotification = new CoroutineUtility.Trigger();

    public string server { get; set; }
    public int port { get; set; }

    private const string defaultCountry = "#unknownCountry";
    private const string defaultGuild = "#unknownGuild";
    private const float checkConnectionPeriod = 180f; // 3 minutes

    /// <summary>
    /// Used as the nickname in Login; for example an id of 42 gives "Dino42", and a negative id
    /// gives "Unknown".
    /// </summary>
    private string username
    {
        get
        {
            if (dbManager == null || dbManager.id < 0) return "Unknown";
            return "Dino" + dbManager.id;
        }
    }

    public string countryChannelName
    {
        get
        {
            if (dbManager == null) return defaultCountry; // #fireTooth, #thornTail, #windTalon

            // Country codes other than 1, 2 and 3 fall back to defaultCountry.
            switch (dbManager.userInfo.country)
            {
                case 1: return "#fireTooth";
                case 2: return "#thornTail";
                case 3: return "#windTalon";
                default: return defaultCountry;
            }
        }
    }

    public string guildChannelName
    {
        get
        {
            // A guild id below zero means no guild; callers compare the result with defaultGuild
            // to skip the guild channel.
            if (dbManager == null || dbManager.guildSummary == null
                || dbManager.guildSummary.id < 0) return defaultGuild;
            return "#" + dbManager.guildSummary.initials;
        }
    }

    public bool isConnected
    {
        get { return irc != null && irc.IsConnected == true; }
    }

    /// <summary>
    /// Holds the latest decoded incoming message from any tracked channel, or the king welcome
    /// text.
    /// </summary>
    public string lastMessage { get; private set; }

    /// <summary>
    /// Never reset, so the king announcement goes out at most once per component, even across
    /// reconnects.
    /// </summary>
    private bool loginMessageSent = false;

    // 0: general channel (/names cmd)
    // 1: country channel 
    // 2: guild channel
    private const float nameCmdTimeout = 3f;
    private float[] nameCmdTimer = new float[] { -1f, -1f, -1f };  // negative value means stop counting
    /// <summary>
    /// Each reply from onNames adds its user count here; joinChannel restarts the count at -1.
    /// </summary>
    private int[] nameCnt = new int[] { 0, 0, 0 };

    public void initialize(DatabaseManager dbManager)
    {
        this.dbManager = dbManager;

        currentChannel = dbManager.preferredChannelName;
        // For example "#CH012" is kept, while "#CH12" or "#lobby" becomes "#CH000".
        if (!currentChannel.StartsWith("#CH") || currentChannel.Length != 6) currentChannel = "#CH000";
        silent = dbManager.silentChat;
        hideJoinLeaveMessage = dbManager.hideJoinLeaveMessage;
        hideNewDinoMessage = dbManager.hideNewDinoMessage;
        hideHocEnhanceMessage = dbManager.hideHocEnhanceMessage;

        // All three logs are created here, so they exist before Update or any handler adds to
        // them.
        chatLog[0] = new ChatLog(50, "<p>");
        chatLog[1] = new ChatLog(50, "<p>");
        chatLog[2] = new ChatLog(50, "<p>");

        lastMessage = string.Empty;
        // Starts every notification off for the new session.
        newMessageArrived.reset();
        generalMessageNotification.reset();
        countryMessageNotification.reset();
        guildMessageNotification.reset();
        broadcastMessageNotification.reset();
    }

    private void Update()
    {
        if (connectionTimer > 0f)
        {
            connectionTimer -= Time.deltaTime;
            if (connectionTimer <= 0f)
            {
            }
        }

        if (isConnected)
        {
            // Incoming data is handled only by this per-frame poll, so onRawMessage and onNames
            // fire from inside Update.
            irc.ListenOnce(false);
        }

        // Each timer counts down only while positive. onNames restarts it at nameCmdTimeout on
        // every reply, so the count is posted three seconds after the last reply. Two replies of 5
        // and 3 users after a join give -1 + 5 + 3 = 7.
        if (nameCmdTimer[0] > 0f)
        {
            nameCmdTimer[0] -= Time.deltaTime;
            if (nameCmdTimer[0] <= 0f)
            {
                // The count is wrapped without encryption and unwrapped at once, only to reuse the
                // localized channelNames text. warp puts the user name first, so the count lands
                // in param[1], where assmbleTemplate reads it.
                chatLog[0].add(ChatTemplate.unwarp(ChatTemplate.warp(ChatTemplate.Type.channelNames, false, nameCnt[0].ToString())).message);
                generalMessageNotification.turnOn();
            }
        }
        if (nameCmdTimer[1] > 0f)
        {
            nameCmdTimer[1] -= Time.deltaTime;
            if (nameCmdTimer[1] <= 0f)
            {
                chatLog[1].add(ChatTemplate.unwarp(ChatTemplate.warp(ChatTemplate.Type.channelNames, false, nameCnt[1].ToString())).message);
                countryMessageNotification.turnOn();
            }
        }
        if (nameCmdTimer[2] > 0f)
        {
            nameCmdTimer[2] -= Time.deltaTime;
            if (nameCmdTimer[2] <= 0f)
            {
                chatLog[2].add(ChatTemplate.unwarp(ChatTemplate.warp(ChatTemplate.Type.channelNames, false, nameCnt[2].ToString())).message);
                guildMessageNotification.turnOn();
            }
        }
    }

    public void resetTimer(float t = 17f)
    {
        connectionTimer = t;
    }

    // IListConsumer<ChannelInfo>
    public void Add(ChannelInfo entry)
    {
    }

    public void Clear()
    {
    }

    public void Finished()
    {
    }

    /// <summary>
    /// If already connected, forceReconnect decides between dropping the old client and returning
    /// with nothing changed.
    /// </summary>
    public void connect(bool forceReconnect)
    {
        // Set before the early return, so even a call that does nothing restarts the check period.
        connectionTimer = checkConnectionPeriod;

        if (isConnected)
        {
            if (forceReconnect)
            {
                irc.Disconnect();
            }
            else
            {
                return;
            }
        }
        // create new client
        irc = new IrcClient();
        irc.Encoding = System.Text.Encoding.UTF8;
        irc.SendDelay = 200;
        irc.ActiveChannelSyncing = true;

        irc.OnError += new ErrorEventHandler(onError);
        irc.OnRawMessage += new IrcEventHandler(onRawMessage);
        irc.OnNames += new NamesEventHandler(onNames);
        irc.RegisterChannelListConsumer(this);

        // A failure in Connect or Login is logged and returns before any channel join, leaving irc
        // assigned but not connected.
        try
        {
            irc.Connect(server, port);
            irc.Login(username, username, 0, username);
        }
        catch (ConnectionException e)
        {
            Debug.LogWarning(e.Message);
            return;
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e.Message);
            return;
        }

        // The guild channel is joined only when the player has a guild; joinChannel also resets
        // the name counts and logs each join.
        joinChannel(broadcastChannel);
        joinChannel(currentChannel);
        joinChannel(countryChannelName);
        if (guildChannelName != defaultGuild) joinChannel(guildChannelName);
        if (loginMessageSent == false)
        {
            // The code -1 sends kingArrived to the broadcast channel, and the welcome text is
            // placed in lastMessage directly so the player sees it too.
            if (dbManager.userInfo.nameInfo.isKing == true)
            {
                sendMessage(new int[] { -1 }, ChatTemplate.Type.kingArrived);
                lastMessage = string.Format(dbManager.localeString("chatTemplate", ChatTemplate.Type.welcomeTheKing.ToString()), dbManager.userInfo.name);
                newMessageArrived.turnOn();
                broadcastMessageNotification.turnOn();
            }
            loginMessageSent = true;
        }
    }

    private void onError(object sender, ErrorEventArgs e)
    {
        Debug.LogWarning("ChatRoom: " + e.ErrorMessage);
    }

    private void onNames(object sender, NamesEventArgs e)
    {
        // Replies for other channels, such as broadcast, are ignored; each reply adds the length
        // of its user list.
        if (e.Data.Channel == currentChannel)
        {
            nameCnt[0] += e.UserList.Length;
            nameCmdTimer[0] = nameCmdTimeout;
        }
        else if (e.Data.Channel == countryChannelName)
        {
            nameCnt[1] += e.UserList.Length;
            nameCmdTimer[1] = nameCmdTimeout;
        }
        else if (e.Data.Channel == guildChannelName)
        {
            nameCnt[2] += e.UserList.Length;
            nameCmdTimer[2] = nameCmdTimeout;
        }
    }

    private void onRawMessage(object sender, IrcEventArgs e)
    {
        // Only channel messages keep their channel; every other message type is labelled "server"
        // and falls through the next check like messages from untracked channels.
        string ch = string.IsNullOrEmpty(e.Data.Channel) == false && e.Data.Type == ReceiveType.ChannelMessage
                    ? e.Data.Channel : "server";

        if (ch != broadcastChannel && ch != currentChannel && ch != countryChannelName && ch != guildChannelName)
            return;

        ChatTemplate template = ChatTemplate.unwarp(e.Data.Message);

        // The hide flags act on the decoded type; plain text decodes as raw and is never hidden.
        if (template.type == ChatTemplate.Type.joinChannel || template.type == ChatTemplate.Type.leaveChannel)
        {
            if (hideJoinLeaveMessage) return;
        }

        if (template.type == ChatTemplate.Type.IgotAdino)
        {
            if (hideNewDinoMessage) return;
        }

        if(template.type == ChatTemplate.Type.hocAssist || template.type == ChatTemplate.Type.hocAssistLvUp)
        {
            if (hideHocEnhanceMessage) return;

        }

        // An empty result from failed decryption, a bad template or too few parameters is dropped
        // without notice.
        if (string.IsNullOrEmpty(template.message) == false)
        {
            lastMessage = template.message;

            // Broadcast messages only update lastMessage and the broadcast notification; they are
            // not logged.
            if (ch == broadcastChannel)
            {
                broadcastMessageNotification.turnOn();
            }
            else if (ch == currentChannel)
            {
                chatLog[0].add(lastMessage);
                generalMessageNotification.turnOn();
            }
            else if (ch == countryChannelName)
            {
                chatLog[1].add(lastMessage);
                countryMessageNotification.turnOn();
            }
            else if (ch == guildChannelName)
            {
                chatLog[2].add(lastMessage);
                guildMessageNotification.turnOn();
            }

            newMessageArrived.turnOn();
        }
    }

    /// <summary>
    /// Returns false when not connected or when Join throws; in both cases no local state changes.
    /// </summary>
    public bool joinChannel(string newChannelName)
    {
        if (isConnected == false) return false;

        try
        {
            irc.Join(newChannelName);
        }
        catch (ConnectionException e)
        {
            Debug.LogWarning(e.Message);
            return false;
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e.Message);
            return false;
        }

        // Six-character names are treated as the general channel, matching the "#CH" form. Joining
        // one replaces currentChannel without parting the previous one.
        if (newChannelName.Length == 6)
        {
            currentChannel = newChannelName;
            nameCnt[0] = -1;   // minus 1 for self, once per join
            chatLog[0].add(string.Format(dbManager.localeString("dialogs", "chat", "joinChannel"), newChannelName));
        }
        else if (newChannelName == countryChannelName)
        {
            nameCnt[1] = -1;   // minus 1 for self, once per join
            chatLog[1].add(string.Format(dbManager.localeString("dialogs", "chat", "joinChannel"), newChannelName));
        }
        else if (newChannelName == guildChannelName)
        {
            nameCnt[2] = -1;   // minus 1 for self, once per join
            chatLog[2].add(string.Format(dbManager.localeString("dialogs", "chat", "joinChannel"), newChannelName));
        }

        // Unless silent, an encrypted join announcement carrying the user name goes to every
        // joined channel except broadcast.
        if (silent == false && newChannelName.Equals(broadcastChannel) == false)
        {
            irc.SendMessage(SendType.Message, newChannelName, ChatTemplate.warp(ChatTemplate.Type.joinChannel, true));
        }

        return true;
    }


    public void leaveChannel(string oldChannelName)
    {
        if (isConnected == false) return;

        // The leave announcement is sent before Part, while the client is still in the channel.
        if (silent == false && oldChannelName.Equals(broadcastChannel) == false)
        {
            irc.SendMessage(SendType.Message, oldChannelName, ChatTemplate.warp(ChatTemplate.Type.leaveChannel, true));
        }
        irc.Part(oldChannelName);
    }

    /// <summary>
    /// Channel codes are -1 for broadcast and 0 to 2 as in chatLog; other codes are ignored, and 2
    /// is skipped without a guild. For example, {0, 2} with no guild sends only to the general
    /// channel. The text is filtered once before the loop.
    /// </summary>
    public void sendMessage(int[] ch, string message)
    {
        if (isConnected == false) return;

        message = WordFilter.apply(message);

        for (int i = 0; i < ch.Length; i++)
        {
            if (ch[i] == -1)
            {
                // Broadcast gets the filtered text as is, without warp, and no local log entry.
                irc.SendMessage(SendType.Message, broadcastChannel, message);
            }
            else if (ch[i] == 0)
            {
                // The player's own line is logged locally with a marker; warp then filters it
                // again and prefixes the sender name before encryption.
                chatLog[ch[i]].add("<color=#FFEBA6FF>> </color>" + message);
                irc.SendMessage(SendType.Message, currentChannel, ChatTemplate.warp(message, true));
            }
            else if (ch[i] == 1)
            {
                chatLog[ch[i]].add("<color=#FFEBA6FF>> </color>" + message);
                irc.SendMessage(SendType.Message, countryChannelName, ChatTemplate.warp(message, true));
            }
            else if (ch[i] == 2 && guildChannelName != defaultGuild)
            {
                chatLog[ch[i]].add("<color=#FFEBA6FF>> </color>" + message);
                irc.SendMessage(SendType.Message, guildChannelName, ChatTemplate.warp(message, true));
            }
        }
    }

    /// <summary>
    /// The canned message is wrapped once and sent to each listed channel; nothing is logged
    /// locally.
    /// </summary>
    public void sendMessage(int[] ch, ChatTemplate.Type cannedMessageType, params string[] param)
    {
        if (isConnected == false) return;

        string warpedMessage = ChatTemplate.warp(cannedMessageType, true, param);

        for (int i = 0; i < ch.Length; i++)
        {
            if (ch[i] == -1)
            {
                irc.SendMessage(SendType.Message, broadcastChannel, warpedMessage);
            }
            else if (ch[i] == 0)
            {
                irc.SendMessage(SendType.Message, currentChannel, warpedMessage);
            }
            else if (ch[i] == 1)
            {
                irc.SendMessage(SendType.Message, countryChannelName, warpedMessage);
            }
            else if (ch[i] == 2 && guildChannelName != defaultGuild)
            {
                irc.SendMessage(SendType.Message, guildChannelName, warpedMessage);
            }
        }
    }

    /// <summary>
    /// On quit, every joined channel gets a leave announcement (unless silent) before the
    /// disconnect.
    /// </summary>
    void OnApplicationQuit()
    {
        if (isConnected)
        {
            leaveChannel(broadcastChannel);
            leaveChannel(currentChannel);
            leaveChannel(countryChannelName);
            if (guildChannelName != defaultGuild) leaveChannel(guildChannelName);
            irc.Disconnect();
        }
    }

    /// <summary>
    /// The player joins before announcing so the joinBand message is sent from inside the guild
    /// channel. When not silent, joinChannel also sends its own join announcement.
    /// </summary>
    public void joinGuild()
    {
        if (isConnected == false) return;
        if (guildChannelName == defaultGuild) return;
        joinChannel(guildChannelName);
        sendMessage(new int[] { 2 }, ChatTemplate.Type.joinBand, dbManager.userInfo.name);
    }

    public void quitGuild()
    {
        if (isConnected == false) return;
        if (guildChannelName == defaultGuild) return;
        // The quitBand message goes out before leaving, while the player can still post to the
        // guild channel.
        sendMessage(new int[] { 2 }, ChatTemplate.Type.quitBand, dbManager.userInfo.name);
        leaveChannel(guildChannelName);
    }
}
