/*
 * Wraps a PhotonPlayer's custom properties: car id, color index, nickname, car number and a tuning
 * state string. With copies the current network values into private fields. The getters always
 * read the network properties, while the setters change only the private fields. A change
 * therefore shows through the getters only after Save publishes the fields with
 * SetCustomProperties. The tuning state is saved in numbered parts of at most 255 characters and
 * joined again when read.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhotonPlayerHolder {
    public PhotonPlayer Player { get; internal set; }

    private int car;
    private string carId = string.Empty;
    private int carColorIndex;
    private string nickname = "Blaster!";
    private string carNumber = "PLAYER";
    private string tuningState = string.Empty;

    public static PhotonPlayerHolder With(PhotonPlayer player) {
        PhotonPlayerHolder holder = new PhotonPlayerHolder();
        holder.Player = player;
        // Reading each getter here copies the current network values, so Save on an unchanged
        // holder republishes them as they are.
        holder.carId = holder.Car;
        holder.carColorIndex = holder.CarColor;
        holder.nickname = holder.Nickname;
        holder.carNumber = holder.CarNumber;
        holder.tuningState = holder.TuningState;
        return holder;
    }


    public string Car {
        get {
            return Player.customProperties.ContainsKey(PhotonMatchmaker.PLAYER_CAR_PROPERTY) ? (string)Player.customProperties[PhotonMatchmaker.PLAYER_CAR_PROPERTY] : string.Empty;
        }
        set {
            carId = value;
        }
    }

    public int CarColor {
        get {
            // A missing color reads as -1; a missing nickname or car number falls back to the same
            // defaults as the fields.
            return Player.customProperties.ContainsKey(PhotonMatchmaker.PLAYER_CAR_COLOR_PROPERTY) ? (int)Player.customProperties[PhotonMatchmaker.PLAYER_CAR_COLOR_PROPERTY] : -1;
        }
        set {
            carColorIndex = value;
        }
    }

    public string Nickname {
        get {
            return Player.customProperties.ContainsKey(PhotonMatchmaker.PLAYER_NICKNAME_PROPERTY) ? (string)Player.customProperties[PhotonMatchmaker.PLAYER_NICKNAME_PROPERTY] : "Blaster!";
        }
        set {
            nickname = value;
        }
    }

    public string CarNumber {
        get {
            return Player.customProperties.ContainsKey(PhotonMatchmaker.PLAYER_CARNUMBER_PROPERTY) ? (string)Player.customProperties[PhotonMatchmaker.PLAYER_CARNUMBER_PROPERTY] : "PLAYER";
        }
        set {
            carNumber = value;
        }
    }

    public string TuningState {
        get {
            return GetTuningState();
        }
        set {
            tuningState = value;
        }
    }
    
    /// <summary>
    /// Publishes car, car color, nickname, car number and tuning parts.
    /// </summary>
    public PhotonPlayerHolder Save() {
        Player.SetCustomProperties(GenerateProperties(), null, false);
        return this;
    }

    private ExitGames.Client.Photon.Hashtable GenerateProperties() {
        ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
        hashtable.Add(PhotonMatchmaker.PLAYER_CAR_PROPERTY, carId);
        hashtable.Add(PhotonMatchmaker.PLAYER_CAR_COLOR_PROPERTY, carColorIndex);
        hashtable.Add(PhotonMatchmaker.PLAYER_NICKNAME_PROPERTY, nickname);
        hashtable.Add(PhotonMatchmaker.PLAYER_CARNUMBER_PROPERTY, carNumber);
                
        Dictionary<string, string> tuningStateParts = SaveTuningState();
        foreach (string key in tuningStateParts.Keys) {
            hashtable.Add(key, tuningStateParts[key]);
        }
        // Parts left from a longer earlier state are removed (a null value deletes the property).
        for (int i = tuningStateParts.Count; Player.customProperties.ContainsKey(string.Format("{0}_part{1}", PhotonMatchmaker.PLAYER_TUNING_STATE_PROPERTY, i)); i++)
            hashtable.Add(string.Format("{0}_part{1}", PhotonMatchmaker.PLAYER_TUNING_STATE_PROPERTY, i), null);

        return hashtable;
    }

    private Dictionary<string, string> SaveTuningState() {
        Dictionary<string, string> tuningStateParts = new Dictionary<string, string>();

        int partSize = 255;
        // This rounds up. A 600-character state gives 600/255 = 2, plus 1 for the remainder of 90,
        // so three parts of 255, 255 and 90 characters. An empty state gives 0 parts.
        int partsCount = tuningState.Length / partSize + ((tuningState.Length % partSize > 0) ? 1 : 0);
        string part = string.Empty;

        for (int i = 0; i < partsCount; i++) {
            // The Min keeps the last part from running past the end of the string.
            part = tuningState.Substring(partSize * i, Mathf.Min(partSize, tuningState.Substring(partSize * i).Length));
            // Keys run tuning_state_part0, tuning_state_part1 and so on; both GetTuningState and
            // the cleanup loop depend on this numbering.
            tuningStateParts.Add(string.Format("{0}_part{1}", PhotonMatchmaker.PLAYER_TUNING_STATE_PROPERTY, i), part);            
        }

        return tuningStateParts;
    }

    private string GetTuningState() {
        string tuningState = string.Empty;
        // Parts are joined from index 0 up to the first missing key, so a gap cuts the state
        // short; with no parts the result is empty.
        for (int i = 0; Player.customProperties.ContainsKey(string.Format("{0}_part{1}", PhotonMatchmaker.PLAYER_TUNING_STATE_PROPERTY, i)); i++) {
            tuningState += (string)Player.customProperties[string.Format("{0}_part{1}", PhotonMatchmaker.PLAYER_TUNING_STATE_PROPERTY, i)];
        }
        return tuningState;
    }
}
