/*
 * Converts chat traffic between wire strings and decoded messages with a type and localized
 * display text. warp produces one of two payloads: plain text prefixed with the sender's name, or
 * "template:" followed by a JSON array of type, sender name and parameters. That payload is either
 * passed through DBCommandBase.encrypt or marked with the "raw:" prefix. unwarp reverses this:
 * anything without the raw prefix goes through DBCommandBase.decrypt, then the text is classified
 * as template, multi-language or plain. Localized strings come from a DatabaseManager fetched
 * lazily through dbm.
 */
using System;
using UnityEngine;
using LitJson;

public class ChatTemplate
{
    /// <summary>
    /// Values travel as integers in the JSON array. The parameter indexes in these comments count
    /// the sender name as param[0], which warp adds itself, so callers pass only the later
    /// parameters.
    /// </summary>
    public enum Type
    {
        IgotAdino = 1,      // param[0]: name, param[1]: dinoName
        joinChannel = 2,    // param[0]: name
        leaveChannel = 3,   // param[0]: name
        channelNames = 4,  // param[1]: count
        joinBand = 5,       // param[0]: name
        quitBand = 6,       // param[0]: name
        hocAssist = 7,      // param[0]: name, param[1]: successOrFail, param[2]: dino type name
        hocAssistLvUp = 8,  // param[0]: name, param[1]: dest grade, param[2]: dino type name
        kingArrived = 9,    // param[0]: name
        welcomeTheKing = 10,    // noparam

        raw = 100,
        multiLanguage = 101,
    };

    private static DatabaseManager _dbm;

    /// <summary>
    /// Fetched from DatabaseManager.getRuntime on first use and cached.
    /// </summary>
    public static DatabaseManager dbm
    {
        get
        {
            if (_dbm == null)
            {
                _dbm = DatabaseManager.getRuntime();
            }
            return _dbm;
        }
    }

    public Type type;
    public string message;

    private const string templatePrefix = "template:";
    private const string multiLangPrefix = "multi-lang:";
    private const string rawPrefix = "raw:";

    public static string warp(string message, bool encrypt)
    {
        message = WordFilter.apply(message);
        // For user "Rex" and text "hi", this yields "[<color=#2CD600FF>Rex</color>]: hi" before
        // encryption or the raw prefix.
        message = "[<color=#2CD600FF>" + dbm.userInfo.name + "</color>]: " + message;

        if (encrypt)
        {
            message = DBCommandBase.encrypt(message);
        }
        else
        {
            message = rawPrefix + message;
        }
        return message;
    }

    public static string warp(Type type, bool encrypt, params string[] param)
    {
        JsonData jd = new JsonData();

        // warp(Type.joinChannel, true) for user "Rex" builds "template:[2,\"Rex\"]" and then
        // encrypts it.
        jd.Add((int)type);
        jd.Add(dbm.userInfo.name);
        foreach (var p in param)
        {
            jd.Add(p);
        }

        string message = templatePrefix + jd.ToJson();
        if (encrypt)
        {
            message = DBCommandBase.encrypt(message);
        }
        else
        {
            message = rawPrefix + message;
        }
        return message;
    }

    public static ChatTemplate unwarp(string message)
    {
        ChatTemplate rslt = new ChatTemplate();

        // The raw prefix is stripped; any other input is assumed encrypted and decrypted.
        if (message.StartsWith(rawPrefix))
        {
            message = message.Substring(rawPrefix.Length);
        }
        else {
            message = DBCommandBase.decrypt(message, true);
        }

        if (string.IsNullOrEmpty(message))
        {
            // A null message means there is nothing to show, and type keeps its default of 0,
            // which no Type member uses.
            rslt.message = null;
        }
        else if (message.StartsWith(templatePrefix))
        {
            JsonData jd;
            try
            {
                jd = JsonMapper.ToObject(message.Substring(templatePrefix.Length));
            }
            catch (JsonException)
            {
                jd = null;
            }

            // The payload counts as a template only if it is an array whose first element is an
            // integer; otherwise the message is null.
            if (jd != null && jd.IsArray && jd.Count > 0 && jd[0] != null && jd[0].IsInt)
            {
                rslt.message = assmbleTemplate(jd);
                rslt.type = (Type)(int)jd[0];
            }
            else
            {
                rslt.message = null;
            }
        }
        else if (message.StartsWith(multiLangPrefix))
        {
            JsonData jd;
            try
            {
                jd = JsonMapper.ToObject(message.Substring(multiLangPrefix.Length));
            }
            catch (JsonException)
            {
                jd = null;
            }

            // The display text is read from the JSON using the current dbm.locale.
            rslt.message = jd != null ? JsonToValue.String(jd, dbm.locale) : null;
            rslt.type = Type.multiLanguage;
        }
        else {
            // Plain text, including output from warp(string), gets the local time prepended, for
            // example "[14:05] [Rex]: hi" inside its color tags.
            rslt.message = "[<color=#FFFFFF80>" + System.DateTime.Now.ToString("HH:mm") + "</color>] " + message;
            rslt.type = Type.raw;
        }

        return rslt;
    }

    private static string assmbleTemplate(JsonData json)
    {
        ChatTemplate.Type type = (ChatTemplate.Type)(int)json[0];
        // param drops the type element, so param[0] is the sender name; null elements become empty
        // strings.
        string[] param = new string[json.Count - 1];
        for (int i = 1; i < json.Count; i++)
        {
            param[i - 1] = json[i] != null ? json[i].ToString() : string.Empty;
        }

        // Too few parameters, or an unknown type, leave this empty, which ChatRoom treats as
        // nothing to display.
        string message = string.Empty;
        switch (type)
        {
            case Type.IgotAdino:
                if (param.Length < 2) break;
                // The dino parameter is a key, resolved through the "dinos" locale table to a
                // display name.
                message = String.Format(dbm.localeString("chatTemplate", type.ToString()), param[0], dbm.localeString("dinos", param[1], "name"));
                break;

            case Type.joinChannel:
            case Type.leaveChannel:
            case Type.joinBand:
            case Type.quitBand:
                if (param.Length < 1) break;
                message = String.Format(dbm.localeString("chatTemplate", type.ToString()), param[0]);
                break;

            case Type.channelNames:
                if (param.Length < 2) break;
                message = String.Format(dbm.localeString("chatTemplate", type.ToString()), param[1]);
                break;

            case Type.hocAssist:
            case Type.hocAssistLvUp:
                if (param.Length < 3) break;
                message = String.Format(dbm.localeString("chatTemplate", type.ToString()), param[0], param[1], dbm.localeString("dinos", param[2], "name"));
                break;

            case Type.kingArrived:
                if (param.Length < 1) break;
                message = String.Format(dbm.localeString("chatTemplate", type.ToString()), param[0]);
                break;
            case Type.welcomeTheKing:
                message = dbm.localeString("chatTemplate", type.ToString());
                break;

            default:
                Debug.LogWarning("ChatTemplate: unknown template '" + type.ToString() + "'");
                break;
        }
        return message;
    }
}
