/*
 * Holds a car's cosmetic tuning as current values plus a snapshot of the last committed ones. Most
 * Set* methods change the car's objects or materials and the current value together. Apply copies
 * the current values into the snapshot and, when saveInPrefs is set, writes a '|'-separated string
 * to PlayerPrefs. Reset rolls enabled options back to that snapshot, and GetChanges lists what
 * differs from it. OnEnable seeds the snapshot from the defaults, loads per-color unlock data,
 * gathers tint renderers and then loads the saved string. Nested classes describe part options,
 * lockable colors checked against UTC tick times from PlayerInfo, and decal textures with their
 * text form.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[RequireComponent(typeof(CarStateHolder))]
public class CarTuningController : MonoBehaviour
{
    /// <summary>
    /// IsAvailable returns false for Money, ByDonate and any value its switch doesn't list; None is
    /// always open.
    /// </summary>
    public enum LockType
    {
        None,
        Money,
        ByAd,
        ByTime,
        ByDonate,
        /// <summary>
        /// Unlockable when time left from open
        /// </summary>
        Timed,
    }

    /// <summary>
    /// In this class only GetChanges produces these, and only the first seven of them.
    /// </summary>
    public enum TuningOptions
    {
        WHEEL,
        SPOILER,
        HOOD,
        TONE,
        CLIRRENS,
        PAINT,
        NUMBER,
        ENGINE,
        SUSPENSION,
        TIRES,
        BRAKES
    }

    public const int COST_FREE = 0;
    public bool saveInPrefs = true;
    public string carStateId = string.Empty;
    public const int SERIALIZED_TUNING_PARAMETERS = 3;

    /// <summary>
    /// Derived from carStateId on each access, so changing the id at runtime switches which saved
    /// string Load and Save use.
    /// </summary>
    private string PrefsTag { get { return TuningPrefsTagOf(carStateId); } }

    /// <summary>
    /// Empty when nothing is stored; ApplyTuningState cannot parse that and falls back to Reset.
    /// </summary>
    public string TuningState
    {
        get
        {
            return PlayerPrefs.GetString(PrefsTag, string.Empty);
        }
        set
        {
            PlayerPrefs.SetString(PrefsTag, value);
        }
    }



    [Space]
    public CarPainter[] tuningPainters;

    #region tuning

    [Space]
    public CustomWheel[] customWheels = new CustomWheel[0];

    [Header("Wheels")]
    public bool customizeWheels = false;
    /// <summary>
    /// Current selection; the last* fields hold the values from the latest Apply, or the defaults
    /// set in OnEnable, for Reset and GetChanges.
    /// </summary>
    public int WheelIndex { get; internal set; }
    public int defaultWheel;
    int lastWheelIndex;


    [Header("Spoiler")]
    public bool customizeSpoiler = false;
    public CustomSpoiler[] customSpoilers = new CustomSpoiler[0];
    public int defaultSpoiler;


    [Header("Hood")]
    public bool customizeHood = false;
    public CustomHood[] customHoods = new CustomHood[0];
    public int defaultHood;


    [Header("Tone")]
    public bool customizeTone = false;
    [Space]
    public GlassTone toner = new GlassTone();
    [Range(0, 1)]
    public float defaultTone = .5f;
    public float ToneValue { get; internal set; }
    float lastToneValue;


    [Header("Clirrens")]
    public bool customizeClirrens = false;
    [Space]
    public ClirrensConfig frontClirrens;
    public ClirrensConfig rearClirrens;
    [Range(0, 1)]
    public float defaultClirrens = .5f;
    public float ClirrensValue { get; internal set; }
    float lastClirrensValue;

    [Header("Paint")]
    public bool customizeColor = false;
    [Space]
    public ColorState[] colors = new ColorState[0];
    public int defaultColor;
    public int ColorIndex { get; internal set; }
    int lastColorIndex;


    [Header("Wheel paint")]
    public bool customizeWheelColor = false;
    public ColorState[] wheelColors = new ColorState[0];
    [Space]
    public CarPainter wheelsPainter;
    public int defaultWheelColor;
    public int WheelColor { get; internal set; }
    int lastWheelColor;

    [Header("Number")]
    public bool customizeNumber;
    [Space]
    public string defaultNumber = "PLAYER";
    public string Number { get; internal set; }
    string lastNumber = string.Empty;


    [Header("Decals")]
    public bool customizeDecals;
    [Space]
    public string[] decalTextureNames = new string[]
        { "_MainTex" };
    /// <summary>
    /// Replaced by ReadDecalState, ClearDecals and ApplyTuningState, and written out by
    /// CreateTuningState.
    /// </summary>
    DecalState decalState = new DecalState();
    int lastSpoilerIndex;
    int lastHoodIndex;

    #endregion



    #region defaults

    public int SpoilerIndex { get; internal set; }
    public int HoodIndex { get; internal set; }

    /// <summary>
    /// Text form is "[flag-tex_tex...]"; for example, a state with no decals and no textures
    /// serializes as "[False-]".
    /// </summary>
    public class DecalState
    {
        private const char SEPARATOR = '-';
        private const string DECAL_STATE_FORMAT = "[{0}-{1}]";
        public bool hasDecals = false;
        public Texture2D[] textures = new Texture2D[0];


        /// <summary>
        /// The flag is written as "True" or "False", and each texture is encoded by
        /// TextureSerializer and joined with '_'.
        /// </summary>
        public string serialize()
        {
            string[] result = new string[textures.Length];
            for (int i = 0; i < textures.Length; i++)
                result[i] = TextureSerializer.Texture2DToBase64(textures[i]);
            return string.Format(DECAL_STATE_FORMAT, hasDecals, string.Join("_", result));
        }

        public static DecalState deserialize(string input)
        {
            DecalState result = new DecalState();
            // Brackets are stripped and the rest is split on '-': "[True-a_b]" gives hasDecals
            // true and two textures decoded from a and b. An unparsable flag sets hasDecals to
            // false, so textures stay empty.
            input = input.Replace("[", string.Empty).Replace("]", string.Empty);
            string[] splitted = input.Split(SEPARATOR);
            if (splitted.Length > 0)
            {
                bool.TryParse(splitted[0], out result.hasDecals);
                if (result.hasDecals && splitted.Length > 1)
                {
                    string[] textures = splitted[1].Split('_');
                    result.textures = new Texture2D[textures.Length];
                    for (int i = 0; i < textures.Length; i++)
                        result.textures[i] = TextureSerializer.Base64ToTexture2D(textures[i]);
                }
            }

            return result;
        }
    }
    #endregion // defaults


    private RCC_CarControllerV3 carController;

    #region methods
    void OnEnable()
    {
        carController = GetComponent<RCC_CarControllerV3>();

        // The snapshot starts at the defaults so a Reset after a failed Load restores them. Load
        // doesn't call Apply, so after a successful load the snapshot still holds the defaults.
        lastWheelIndex = defaultWheel;
        lastWheelColor = defaultWheelColor;
        lastClirrensValue = defaultClirrens;
        lastToneValue = defaultTone;
        lastColorIndex = defaultColor;
        lastNumber = defaultNumber;
        lastSpoilerIndex = defaultSpoiler;
        lastHoodIndex = defaultHood;

        // Init loads each color's unlock data from PlayerInfo by index, which IsAvailable needs
        // for ByAd and Timed.
        if (customizeColor)
            for (int i = 0; i < colors.Length; i++)
                colors[i].Init(i);
        if (customizeWheelColor)
            for (int i = 0; i < wheelColors.Length; i++)
                wheelColors[i].Init(i);
        // Collected before Load because SetTone, which runs while loading, tints only these
        // renderers.
        if (customizeTone)
            toner.renderers = new List<CustomizableToneRenderer>(GetComponentsInChildren<CustomizableToneRenderer>());

        if (saveInPrefs)
            Load();
    }
    void OnDisable()
    {
    }
    /// <summary>
    /// Commits the current values as the snapshot, pushes the decals onto the materials, then
    /// saves. Only color, number, wheel color, tone and decals are written to the saved string.
    /// </summary>
    public void Apply()
    {
        lastWheelIndex = WheelIndex;
        lastClirrensValue = ClirrensValue;
        lastToneValue = ToneValue;
        lastColorIndex = ColorIndex;
        lastNumber = Number;
        lastWheelColor = WheelColor;
        lastSpoilerIndex = SpoilerIndex;
        lastHoodIndex = HoodIndex;
        this.ApplyDecalState();
        if (saveInPrefs)
            Save();
    }
    void Load()
    {
        ApplyTuningState(TuningState);
    }
    void Save()
    {
        TuningState = CreateTuningState();
    }
    /// <summary>
    /// Rolls each enabled option back to the snapshot and leaves disabled ones alone; it is also
    /// the fallback when ApplyTuningState fails.
    /// </summary>
    public void Reset()
    {
        if (customizeWheels)
            SetWheelIndex(lastWheelIndex);

        if (customizeWheelColor)
            SetWheelColor(lastWheelColor);

        if (customizeTone)
            SetTone(lastToneValue);

        if (customizeClirrens)
            SetWheelsClirrens(lastClirrensValue);

        if (customizeColor)
            SetCarColor(lastColorIndex);

        if (customizeNumber)
            SetNumber(lastNumber);

        if (customizeSpoiler)
            SetSpoiler(lastSpoilerIndex);

        if (customizeHood)
            SetHood(lastHoodIndex);

        if (customizeDecals)
            ApplyDecalState();
    }

    /// <summary>
    /// Picks random values for enabled options without committing them; the number is set to
    /// defaultNumber rather than randomized. The integer Random.Range excludes its maximum, so
    /// guarded indices stay inside their arrays.
    /// </summary>
    public void Randomize()
    {
        if (customizeWheels && customWheels.Length > 0)
            SetWheelIndex(UnityEngine.Random.Range(0, customWheels.Length));

        if (customizeClirrens)
            SetWheelsClirrens(UnityEngine.Random.Range(0f, 1f));

        if (customizeTone)
            SetTone(UnityEngine.Random.Range(0f, 1f));

        if (customizeColor && colors.Length > 0)
            SetCarColor(UnityEngine.Random.Range(0, colors.Length));

        if (customizeNumber)
            SetNumber(defaultNumber);

        if (customizeSpoiler)
            SetSpoiler(UnityEngine.Random.Range(0, customSpoilers.Length));

        if (customizeHood)
            SetHood(UnityEngine.Random.Range(0, customHoods.Length));
    }
    /// <summary>
    /// Only stores the value: 1.3 becomes 1 and -0.2 becomes 0.
    /// </summary>
    public void SetWheelsClirrens(float value)
    {
        ClirrensValue = Mathf.Clamp01(value);
    }
    /// <summary>
    /// With useClose a fresh material copy is tinted each call and destroyed after; the alpha channel
    /// carries the tone, 0 to 1.
    /// </summary>
    public void SetTone(float value)
    {
        ToneValue = Mathf.Clamp01(value);

        // Without useClose, the alpha is written into the shared toner.material itself.
        var mat = toner.useClose ? Instantiate(toner.material) : toner.material;

        var clr = mat.color;
        clr.a = ToneValue;
        mat.color = clr;

        foreach (var renderer in toner.renderers)
            renderer.Renderer.materials[renderer.materialIndex].CopyPropertiesFromMaterial(mat);
        if (toner.useClose)
            Destroy(mat);
    }
    [System.Serializable]
    public class CustomWheel
    {
        public int cost = 0;
        public Transform[] wheels = new Transform[0];

        public void SetActive(bool value)
        {
            foreach (var wheel in wheels)
                wheel.gameObject.SetActive(value);
        }
    }
    [System.Serializable]
    public class CustomSpoiler
    {
        public Transform spoiler;
        public int cost = 0;
        public void SetActive(bool value)
        {
            if (spoiler)
                spoiler.gameObject.SetActive(value);
        }
    }
    [System.Serializable]
    public class CustomHood
    {
        public Transform hood;
        public int cost = 0;
        public void SetActive(bool value)
        {
            if (hood)
                hood.gameObject.SetActive(value);
        }
    }

    [System.Serializable]
    public class ColorState
    {
        public Material material;
        public Color color = Color.white;
        [Space]
        public bool customTuningColor = false;
        public Color tuningColor = Color.white;

        [Space]
        public Sprite sprite;
        public Color spriteColor = Color.white;

        [Space]
        public int cost = 500;
        [Space]
        public LockType lockType;
        [Range(0, 720)]
        public float lockHours;
        [Range(1, 60)]
        public float unlockedMinutes = 1;
        /// <summary>
        /// UTC ticks; loaded by Init and restamped by MakeAvailable.
        /// </summary>
        [HideInInspector]
        public long lastRewardTime;
        [HideInInspector]
        public bool isRewardRecieved = false;
        [HideInInspector]
        public int colorNumber = -1;

        /// <summary>
        /// number is the entry's index in its owning array, and it keys the PlayerInfo records for
        /// the current car.
        /// </summary>
        public void Init(int number = -1)
        {
            this.colorNumber = number;
            var carId = PlayerInfo.CurrentCar;
            this.lastRewardTime = PlayerInfo.GetLastTimedRewardTime(carId, colorNumber);
            this.isRewardRecieved = PlayerInfo.IsRewardRecieved(carId, colorNumber);
        }

        public bool IsAvailable()
        {
            // lockHours in ticks: 24 hours gives 24 × 36,000,000,000 = 864,000,000,000.
            var asTicks = (long)(lockHours * TimeSpan.TicksPerHour);
            switch (lockType)
            {
                case LockType.None:
                    return true;
                case LockType.ByTime:
                    // Opens once lockHours have passed since FirstLaunchDate, compared as UTC
                    // ticks.
                    return asTicks + PlayerInfo.FirstLaunchDate < DateTime.UtcNow.Ticks;
                case LockType.ByDonate:
                    return false;
                case LockType.Timed:
                    // Open only while less than unlockedMinutes have passed since lastRewardTime;
                    // with 1 minute, it closes 600,000,000 ticks after MakeAvailable.
                    return (long)(unlockedMinutes * TimeSpan.TicksPerMinute) + lastRewardTime > DateTime.UtcNow.Ticks;
                case LockType.ByAd:
                    return isRewardRecieved;
            }
            return false;
        }
        /// <summary>
        /// Persists the unlock through PlayerInfo for ByAd and Timed; every other lock type is left
        /// unchanged.
        /// </summary>
        public void MakeAvailable()
        {
            switch (lockType)
            {
                case LockType.ByAd:
                    PlayerInfo.SetRewardRecieved(PlayerInfo.CurrentCar, colorNumber, true);
                    this.isRewardRecieved = true;
                    break;
                case LockType.Timed:
                    lastRewardTime = DateTime.UtcNow.Ticks;
                    PlayerInfo.SetLastRewardTime(PlayerInfo.CurrentCar, colorNumber, lastRewardTime);
                    break;
            }
        }
    }
    [System.Serializable]
    public class OptionalObject
    {
        public int id = -1;
        [Space]
        public GameObject optionalObject;
        [Space]
        public int cost = 100;
        public Sprite sprite;
    }
    [System.Serializable]
    public class GlassTone
    {
        public bool useClose = false;
        public Material material;
        /// <summary>
        /// Filled in OnEnable from CustomizableToneRenderer children, and only when customizeTone
        /// is set.
        /// </summary>
        internal List<CustomizableToneRenderer> renderers = new List<CustomizableToneRenderer>();
    }
    [System.Serializable]
    public class TireTear
    {
        public string name = "custom";
        public int cost = 500;
        public float frictionValue = 0;
    }

    public void SetWheelIndex(int index)
    {
        // An out-of-range index is ignored and the current wheels stay active; otherwise only the
        // chosen set is shown.
        if (index < 0 || index >= customWheels.Length) return;

        WheelIndex = index;
        for (int i = 0; i < customWheels.Length; i++)
        {
            customWheels[i].SetActive(i == index);
        }
    }
    public void SetCarColor(int index)
    {
        if (index < 0 || index >= colors.Length)
            return;

        ColorIndex = index;

        // The CarPainter on this object receives the whole ColorState. The tuningPainters receive
        // only a color, using tuningColor when customTuningColor is set.
        var carPainter = GetComponent<CarPainter>();

        foreach (CarPainter tp in tuningPainters)
        {
            tp.SetColor(colors[index].customTuningColor ? colors[index].tuningColor : colors[index].color);
        }

        if (carPainter)
        {
            carPainter.SetColor(colors[ColorIndex]);
        }
        else
        {
            Debug.Log(gameObject.name + " : " + this.name + " : Cannot find CarPainter!");
        }
    }
    public void SetNumber(string number)
    {
        Number = number;
        foreach (CarNumber cn in GetComponentsInChildren<CarNumber>())
        {
            cn.SetText(number);
        }
    }
    /// <summary>
    /// Any index is stored; one outside the array, such as -1, leaves every spoiler hidden.
    /// </summary>
    public void SetSpoiler(int index)
    {
        SpoilerIndex = index;
        for (int i = 0; i < customSpoilers.Length; i++)
        {
            customSpoilers[i].SetActive(i == index);
        }
    }
    /// <summary>
    /// Works like SetSpoiler, but for hoods.
    /// </summary>
    public void SetHood(int index)
    {
        HoodIndex = index;
        for (int i = 0; i < customHoods.Length; i++)
        {
            customHoods[i].SetActive(i == index);
        }
    }
    /// <summary>
    /// ApplyTuningState calls this regardless of customizeWheelColor.
    /// </summary>
    public void SetWheelColor(int index)
    {
        this.WheelColor = index;
        wheelsPainter.SetColor(this.wheelColors[index]);
    }

    /// <summary>
    /// Reads each decal texture back from the GPU into a readable Texture2D; each renderer
    /// overwrites the same slots, so the last renderer wins. Textures it replaces are destroyed.
    /// </summary>
    public void ReadDecalState()
    {
        var carPainter = GetComponent<CarPainter>();
        // Marking decals present before reading means the next Apply or save includes them.
        this.decalState.hasDecals = true;
        foreach (Texture2D texture in this.decalState.textures)
            Destroy(texture);
        // One slot per name; each material texture under that name must be a RenderTexture to be
        // read.
        this.decalState.textures = new Texture2D[decalTextureNames.Length];
        foreach (Renderer renderer in carPainter.renderers)
        {
            for (int i = 0; i < decalTextureNames.Length; i++)
            {
                var materialtexture = renderer.sharedMaterial.GetTexture(decalTextureNames[i]) as RenderTexture;
                // ReadPixels copies from the active RenderTexture, so each source is made active
                // first, and it stays active after the method returns.
                RenderTexture.active = materialtexture;
                Texture2D texture2D = new Texture2D(materialtexture.width, materialtexture.height);
                texture2D.ReadPixels(new Rect(0, 0, materialtexture.width, materialtexture.height), 0, 0);
                // Uploads the copied pixels and rebuilds the mipmaps.
                texture2D.Apply(true);
                if (this.decalState.textures[i])
                    Destroy(this.decalState.textures[i]);
                this.decalState.textures[i] = texture2D;
            }
        }
    }

    public void ApplyDecalState()
    {
        var carPainter = GetComponent<CarPainter>();
        // Needs a CarPainter and hasDecals, and textures must hold at least one entry per name in
        // decalTextureNames.
        if (carPainter && this.decalState.hasDecals)
        {
            foreach (Renderer renderer in carPainter.renderers)
            {
                for (int i = 0; i < decalTextureNames.Length; i++)
                {
                    // Setting sharedMaterial means every renderer that uses that material shows
                    // the same decals.
                    renderer.sharedMaterial.SetTexture(this.decalTextureNames[i], this.decalState.textures[i]);
                }
            }
        }
    }

    /// <summary>
    /// Unbinds each decal name on every material, then Apply commits and saves the empty state.
    /// </summary>
    public void ClearDecals()
    {
        this.decalState.hasDecals = false;
        this.decalState.textures = new Texture2D[0];
        foreach (Renderer renderer in GetComponent<CarPainter>().renderers)
            foreach (string textureName in decalTextureNames)
                renderer.sharedMaterial.SetTexture(textureName, null);
        Apply();
    }

    /// <summary>
    /// Compares each current value with the snapshot; floats compare exactly, and WheelColor and
    /// decals aren't checked. Returns an empty array when nothing has changed since the last Apply.
    /// </summary>
    public TuningOptions[] GetChanges()
    {
        List<TuningOptions> options = new List<TuningOptions>();
        if (lastWheelIndex != WheelIndex)
            options.Add(TuningOptions.WHEEL);
        if (lastSpoilerIndex != SpoilerIndex)
            options.Add(TuningOptions.SPOILER);
        if (lastHoodIndex != HoodIndex)
            options.Add(TuningOptions.HOOD);
        if (lastColorIndex != ColorIndex)
        {
            options.Add(TuningOptions.PAINT);
        }
        if (lastNumber != Number)
        {
            options.Add(TuningOptions.NUMBER);
        }
        if (lastClirrensValue != ClirrensValue)
        {
            options.Add(TuningOptions.CLIRRENS);
        }
        if (lastToneValue != ToneValue)
        {
            options.Add(TuningOptions.TONE);
        }

        return options.ToArray();
    }


    /// <summary>
    /// Serializes into [CarColorIndex|CarNumber|WheelColorIndex|ToneValue|DecalState]
    /// </summary>
    public string CreateTuningState()
    {
        // For example "2|PLAYER|0|0.5|[False-]". The field order must match the Dequeue order in
        // ApplyTuningState.
        string result = string.Empty;
        List<string> splitted = new List<string>();

        splitted.Add(ColorIndex.ToString());
        // A null Number is saved as defaultNumber.
        splitted.Add(Number ?? defaultNumber);
        splitted.Add(WheelColor.ToString());
        splitted.Add(ToneValue.ToString());
        splitted.Add(decalState.serialize());

        result = string.Join("|", splitted.ToArray());
        Debug.Log(gameObject.name + " : Serialized tuning state : " + result);
        return result;
    }
    public void ApplyTuningState(string input)
    {
        Debug.LogFormat("Applying tuning state to {0}. State {1}", gameObject.name, input);
        try
        {
            // An empty state splits into one empty field, so int.Parse throws and the catch runs
            // Reset. A string with fewer than five fields throws on Dequeue the same way.
            Queue<string> splitted = new Queue<string>(input.Split('|'));

            SetCarColor(int.Parse(splitted.Dequeue()));
            SetNumber(splitted.Dequeue());
            SetWheelColor(int.Parse(splitted.Dequeue()));
            SetTone(float.Parse(splitted.Dequeue()));
            this.decalState = DecalState.deserialize(splitted.Dequeue());
            // Pushes the loaded decal textures onto the materials.
            ApplyDecalState();
        }
        catch (Exception) // if tuning state was serialized with an old version that doesnt have some of the parameters
        {
            Debug.Log(gameObject.name + " : Cannot deserrialize tuning state " + input);
            // Undoes any setters that ran before the failure by rolling back to the snapshot.
            Reset();
        }
    }
    #endregion

    /// <summary>
    /// Reads a car's saved string without needing an instance; returns empty when none is stored.
    /// </summary>
    public static string TuningStateOf(ContentSettings.CarState carState)
    {
        return PlayerPrefs.GetString(TuningPrefsTagOf(carState), string.Empty);
    }

    public static string TuningPrefsTagOf(ContentSettings.CarState carState)
    {
        return TuningPrefsTagOf(carState.id);
    }

    public static string TuningPrefsTagOf(string carId)
    {
        // The key is the decimal text of the hash of "<id>_tuningstate", not that string itself.
        return string.Format("{0}_tuningstate", carId).GetHashCode().ToString();
    }

    [System.Serializable]
    public class ClirrensConfig
    {
        public float min = 0;
        public float max = 0;
    }
}
