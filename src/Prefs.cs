/*
 * Wraps single saved values, and fixed-length arrays of them, around SecurePlayerPrefs. Each value
 * is loaded lazily on the first read of content, and a flag saying whether it differs from a
 * remote copy is stored as an int in UnityEngine.PlayerPrefs under key + "_mod". SetValue either
 * writes at once or, when deferred, changes memory only and leaves the write to a later Save.
 * Merge folds an incoming server value into the local one by the MergeType rule and then marks the
 * value dirty if the two still differ. UploadReq adds dirty values to an update dictionary, and
 * Uploaded folds an Incremental value's local change into its base. The array types pass saving,
 * dirty tracking, upload, merge and erase on to per-index elements keyed key_i.
 */
using System.Collections.Generic;
using SecPlayerPrefs;

/// <summary>
/// Holds the key and the cached flags; the virtual members here are empty or return defaults until
/// a typed subclass overrides them.
/// </summary>
public class Pref{
    /// <summary>
    /// Chooses how Merge reconciles an incoming value: take the larger or smaller, keep a local key
    /// if one exists, replace it (Server), apply sign rules (SpecialUnlock), or keep a server-owned
    /// base plus a local change (Incremental).
    /// </summary>
    public enum MergeType {Greater, Incremental, Local, Lower, SpecialUnlock, Server};


    public string key;
    /// <summary>
    /// Set once hasKey holds the storage answer, so HasKey asks SecurePlayerPrefs at most once
    /// until Erase clears it; SetValue sets both directly after storing a value.
    /// </summary>
    protected bool checkedKey = false;
    public bool hasKey = false;
    public bool modified = false;
    /// <summary>
    /// Guards the lazy read of the "_mod" flag in GetDirty, so modified comes from storage only on
    /// the first call.
    /// </summary>
    private bool modifiedLoaded = false;
    /// <summary>
    /// False until content has been read from storage; SetValue and Merge read content first so
    /// that they compare against stored values rather than unset fields.
    /// </summary>
    protected bool loaded = false;
    public MergeType merge = MergeType.Greater;
    /// <summary>
    /// True while a change sits only in memory and waits for Save; Erase also sets it, so the next
    /// Save writes the reset values.
    /// </summary>
    protected bool deferred = false;

    public virtual void Save(){

    }

    public bool HasKey(){
        if(!checkedKey){
            hasKey = SecurePlayerPrefs.HasKey(key);
            checkedKey = true;
        }
        return hasKey;
    }

    public virtual void Uploaded(){

    }

    public virtual bool GetDirty(){
        if(!modifiedLoaded){
            modified = UnityEngine.PlayerPrefs.GetInt(key + "_mod", 0) != 0;
            modifiedLoaded = true;
        }
        return modified;
    }

    /// <summary>
    /// Same as GetDirty, but always false for Local and Server merge types, whatever the flag says.
    /// </summary>
    public virtual bool GetDirtyLight()
    {
        return (GetDirty() && merge != MergeType.Local && merge != MergeType.Server);
    }

    /// <summary>
    /// Writes the in-memory flag unconditionally; Save calls it to persist a flag that SetDirty
    /// changed with _deferred set.
    /// </summary>
    public virtual void SaveDirty(){
        UnityEngine.PlayerPrefs.SetInt(key + "_mod", (modified ? 1 : 0));
    }

    public virtual void UploadReq(Dictionary<string, object> _updater, string _path){
        
    }

    /// <summary>
    /// Does nothing when the flag already has this value; otherwise the new value reaches storage
    /// now, or later through SaveDirty when _deferred is set.
    /// </summary>
    public virtual void SetDirty(bool _value, bool _deferred){
        if(modified != _value){
            modified = _value;
            if(!_deferred) UnityEngine.PlayerPrefs.SetInt(key + "_mod",  (_value ? 1 : 0));
        }
    }

    public virtual string ToSaveString(){
        return "";
    }

    /// <summary>
    /// The array types add these returns together; every typed Merge below returns 2.
    /// </summary>
    public virtual int Merge(object _value, bool _override = false){return 2;}

    /// <summary>
    /// Clearing loaded makes the next read of content reload from storage; setting deferred makes
    /// the next Save write whatever the subclass left in its fields.
    /// </summary>
    public virtual void Erase(){
        checkedKey = false;
        loaded = false;
        deferred = true;
    }


}

/// <summary>
/// Int value; for Incremental the visible total is m_base + m_content.
/// </summary>
public class PrefInt : Pref{
   public int defaultContent;
   private int m_content;
   /// <summary>
   /// Incremental only: the server-owned part of the total, stored under "base_" + key, while
   /// m_content holds the local change since the last upload or merge.
   /// </summary>
   private int m_base;

   public PrefInt(string _key, MergeType _merge, int _default, bool _preload = false){
       key   = _key;
       checkedKey = false;
       loaded = false;
       defaultContent = _default;
       merge = _merge;
       // Reading content here performs the storage load in the constructor instead of on first
       // use.
       if(_preload){
           int t = content;
       }
   }

   public int content{
       get{ 
           if(!loaded){
               // The stored int falls back to defaultContent when the key is absent; for
               // Incremental this stored value is only the local change.
               m_content = SecurePlayerPrefs.GetInt(key, defaultContent);    
               if(merge == MergeType.Incremental){
                   m_base = SecurePlayerPrefs.GetInt("base_" + key, 0);    
               }

               // Loads the dirty flag together with the value so that both come from storage at
               // the same moment.
               GetDirty();

               loaded = true;
           }
           // Example: a base of 100 and a local change of 7 give 107.
           return merge == MergeType.Incremental? m_content + m_base : m_content;
        }
   }

   public  override void Uploaded(){
        // Moves the uploaded change into the base: a base of 100 with a change of 7 becomes 107
        // and 0; a base of 3 with a change of -5 becomes -2 and is clamped to 0.
        if(merge == MergeType.Incremental){
            m_base = m_base + m_content;
            m_content = 0;
            if(m_base < 0) m_base = 0;

            SecurePlayerPrefs.SetInt("base_" + key, m_base);
            SecurePlayerPrefs.SetInt(key, m_content);

        }
    }

   public override void Save (){
       // Writes only what a deferred SetValue or an Erase left in memory; values already written
       // are not written again.
       if(deferred){
           deferred = false;
           SecurePlayerPrefs.SetInt(key, m_content);
           if(merge == MergeType.Incremental) SecurePlayerPrefs.SetInt("base_" + key, m_base);
           SaveDirty();
       }
   }

   public override void UploadReq(Dictionary<string, object> _updater, string _path){
       if(GetDirty()){
           // Sends the total, not the local change, under the path prefix plus key.
           _updater[_path + key] = content;
       }
   }

   public void SetValue(int _value, bool _deferred = false){

        if(!loaded){
            int t = content;
        }

       // Compares against the total, so setting the current value leaves storage and the dirty
       // flag untouched.
       if (_value != (merge == MergeType.Incremental? m_content + m_base : m_content)){
           hasKey = true;
           checkedKey = true;
           // Incremental keeps only the difference from the base: with a base of 10, setting 15
           // stores 5.
           m_content = merge == MergeType.Incremental?_value - m_base:_value;
           deferred = _deferred;
           if(!_deferred){
               SecurePlayerPrefs.SetInt (key, m_content);
           }
           SetDirty(true, _deferred); 
           
       }
   }

    public override string ToSaveString()
    {
        return key + "\n" + content.ToString() + "\n";
    }
   
   public override int Merge(object _value, bool _override = false){
       // Accepts a boxed long or a boxed int; any other boxed type throws InvalidCastException on
       // unboxing.
       int _oValue = (_value is long) ? (int)(long)_value : (int)_value;

       // An override or the Server type takes the incoming value whatever the local state.
       if(_override || merge == MergeType.Server){
           if(merge == MergeType.Incremental){
                   // The server value becomes the whole base and the local change is dropped; both
                   // are written at once, not deferred.
                   m_base = _oValue;
                   m_content = 0;

                   SecurePlayerPrefs.SetInt("base_" + key, m_base);
                   SecurePlayerPrefs.SetInt(key, m_content);
           }else{
                SetValue(_oValue, true);
           }


       }else{
           // Greater keeps the maximum: local 40 and server 55 give 55, stored with a deferred
           // write.
           if(merge == MergeType.Greater){
                SetValue (UnityEngine.Mathf.Max(content, _oValue), true);
           }else if(merge == MergeType.Lower){
                SetValue (UnityEngine.Mathf.Min(content, _oValue), true);
           }else if(merge == MergeType.SpecialUnlock){
               // SpecialUnlock: both negative keeps the more negative value, both positive keeps
               // the larger, and mixed signs keep whichever side is positive. If either side is 0,
               // nothing changes. These writes are immediate.
               if(content < 0 && _oValue < 0){SetValue (content < _oValue? content:_oValue, false);}
               else if(content > 0 && _oValue > 0){SetValue (content > _oValue? content:_oValue, false);}
               else if(content > 0 && _oValue < 0){SetValue (content, false);}
               else if(content < 0 && _oValue > 0){SetValue (_oValue, false);}
           }else if(merge == MergeType.Incremental){
                // Makes sure m_base and m_content hold stored values before the base is replaced.
                if(!loaded){int tempCont = content;}
                // Keeps the local base when the local save count is ahead of the server's;
                // otherwise the server value becomes the base and the local change remains on top.
                // Example: base 100, change 7, server 120 gives a total of 127.
                if(SaveCentral.saveCount.content > SaveCentral.saveCountServer.content)
                {
                }else if (SaveCentral.saveCount.content <= SaveCentral.saveCountServer.content)
                {
                    m_base = _oValue;
                }

                // Written even when the base was kept.
                SecurePlayerPrefs.SetInt("base_" + key, m_base);
           }else if(merge == MergeType.Local){
               // Local takes the server value only when no local key exists yet.
               if(!HasKey()){
                   SetValue(_oValue, true);
               }
           }
           
           
       }

       // Marks the value dirty, and writes the flag at once, whenever the merged total differs
       // from what the server sent. In the Incremental example above, 120 differs from 127, so the
       // local change is uploaded later.
       SetDirty(_oValue != (merge == MergeType.Incremental? m_content + m_base : m_content), false);
       return 2;
   }

   /// <summary>
   /// Resets the fields to defaults; the storage keys stay until the next Save, which base.Erase
   /// arranges by setting deferred.
   /// </summary>
   public override void Erase ()
   {
        if(merge == MergeType.Incremental){
            m_base = 0;
        }
        m_content = defaultContent;
        base.Erase ();
   }
}

/// <summary>
/// Long counterpart of PrefInt with the same base-plus-change scheme; Merge has no SpecialUnlock
/// case.
/// </summary>
public class PrefLong : Pref{
   public long defaultContent;
   private long m_content;
   private long m_base;

   public PrefLong(string _key, MergeType _merge, long _default, bool _preload = false){
       key   = _key;
       checkedKey = false;
       loaded = false;
       defaultContent = _default;
       merge = _merge;
       if(_preload){
           long t = content;
       }
   }

   public long content{
       get{ 
           if(!loaded){
               m_content = SecurePlayerPrefs.GetLong(key, defaultContent);
               if(merge == MergeType.Incremental){
                   m_base = SecurePlayerPrefs.GetLong("base_" + key, 0);    
               }

                loaded = true;
                GetDirty();
           }
           return merge == MergeType.Incremental? m_content + m_base : m_content;
        }
   }

   public override void Save (){
       if(deferred){
           deferred = false;
           SecurePlayerPrefs.SetLong(key, m_content);
           if(merge == MergeType.Incremental) SecurePlayerPrefs.SetLong("base_" + key, m_base);
           SaveDirty();
       }
   }

   public  override void Uploaded(){
        // Folds the change into the base only when there is a nonzero local change; otherwise
        // storage is left untouched.
        if(merge == MergeType.Incremental && m_content != 0){
            m_base = m_base + m_content;
            m_content = 0;
            if(m_base < 0) m_base = 0;

            SecurePlayerPrefs.SetLong("base_" + key, m_base);
            SecurePlayerPrefs.SetLong(key, m_content);
        }
    }

   public override void UploadReq(Dictionary<string, object> _updater, string _path){
       if(GetDirty()){
           _updater[_path + key] = content;
       }
   }

   public void SetValue(long _value, bool _deferred = false){
        if(!loaded){
            long t = content;
        }
       if (_value != (merge == MergeType.Incremental? m_content + m_base : m_content)){
           hasKey = true;
           checkedKey = true;
           m_content = merge == MergeType.Incremental?_value - m_base:_value;
            deferred = _deferred;
           if(!_deferred){
               SecurePlayerPrefs.SetLong (key, m_content);
           }
           SetDirty(true, _deferred); 
       }
   }

    public override string ToSaveString()
    {
        return key + "\n" + content.ToString() + "\n";
    }

   public override int Merge(object _value, bool _override = false){
       // Unboxes directly as long, so the incoming object must be a boxed long.
       long _oValue = (long)_value;
       if(_override || merge == MergeType.Server){
           if(merge == MergeType.Incremental){
               m_base = _oValue;
               m_content = 0;

               SecurePlayerPrefs.SetLong("base_" + key, m_base);
               SecurePlayerPrefs.SetLong(key, m_content);
           }else{
                SetValue(_oValue, true);
           }
           
       }else{
           if(merge == MergeType.Greater){
                long _newVal = (content < _oValue? _oValue : content);
                SetValue (_newVal, true);
           }else if(merge == MergeType.Lower){
                long _newVal = (content > _oValue? _oValue : content);
                SetValue (_newVal, true);
           }else if(merge == MergeType.Incremental){

                if(!loaded){long tCont = content;}

                 if(SaveCentral.saveCount.content > SaveCentral.saveCountServer.content)
                {
                }else if (SaveCentral.saveCount.content <= SaveCentral.saveCountServer.content)
                {
                    m_base = _oValue;
                }

                SecurePlayerPrefs.SetLong("base_" + key, m_base);
           }else if(merge == MergeType.Local){
               if(!HasKey()){
                   SetValue(_oValue, true);
               }
           }
           
       }
       SetDirty(_oValue != (merge == MergeType.Incremental? m_content + m_base : m_content), false);
       return 2;
   }

   public override void Erase ()
   {
        if(merge == MergeType.Incremental){
            m_base = 0;
        }
        m_content = defaultContent;
        base.Erase ();
   }
}

/// <summary>
/// Float counterpart of PrefInt with the same base-plus-change scheme for Incremental.
/// </summary>
public class PrefFloat : Pref{
   public float defaultContent;
   private float m_content;
   private float m_base;

   public PrefFloat(string _key, MergeType _merge, float _default, bool _preload = false){
       key   = _key;
       checkedKey = false;
       loaded = false;
       defaultContent = _default;
       merge = _merge;
       if(_preload){
           float t = content;
       }
   }

   public float content{
       get{ 
           if(!loaded){
               m_content = SecurePlayerPrefs.GetFloat(key, defaultContent);
               if(merge == MergeType.Incremental){
                   m_base = SecurePlayerPrefs.GetFloat("base_" + key, 0);    
               }

               loaded = true;
               GetDirty();
           }
           return merge == MergeType.Incremental? m_content + m_base : m_content;
        }
   }

    public override void Save (){
       if(deferred){
           deferred = false;
           SecurePlayerPrefs.SetFloat(key, m_content);
           if(merge == MergeType.Incremental) SecurePlayerPrefs.SetFloat("base_" + key, m_base);
           SaveDirty();
       }
    }

    public  override void Uploaded(){
        if(merge == MergeType.Incremental && m_content != 0){
            m_base = m_base + m_content;
            m_content = 0;

            if(m_base < 0) m_base = 0;

            SecurePlayerPrefs.SetFloat("base_" + key, m_base);
            SecurePlayerPrefs.SetFloat(key, m_content);
        }
    }

   public override void UploadReq(Dictionary<string, object> _updater, string _path){
       if(GetDirty()){
           _updater[_path + key] = content;
       }
   }

   public void SetValue(float _value, bool _deferred = false){
        if(!loaded){
            float t = content;
        }
       if (_value != (merge == MergeType.Incremental? m_content + m_base : m_content)){
           hasKey = true;
           checkedKey = true;
           m_content = merge == MergeType.Incremental?_value - m_base:_value;
            deferred = _deferred;
           if(!_deferred){
               SecurePlayerPrefs.SetFloat (key, m_content);
           }
           SetDirty(true, _deferred); 
       }
   }

   public override string ToSaveString()
    {
        // Always five decimals: 1.5 becomes "1.50000".
        return key + "\n" + content.ToString("0.00000") + "\n";
    }

   public override int Merge(object _value, bool _override = false){
       // Accepts a boxed long or a boxed double; any other boxed type throws on unboxing.
       float _oValue = (_value is long)? (long)_value : (float)(double)_value;
       if(_override || merge == MergeType.Server){
            if(merge == MergeType.Incremental){
               m_base = _oValue;
               m_content = 0;

               SecurePlayerPrefs.SetFloat("base_" + key, m_base);
               SecurePlayerPrefs.SetFloat(key, m_content);
            }else{
                SetValue(_oValue, true);
            }
       }else{
           // Only Greater, Incremental and Local change the value here; other types fall through
           // to the dirty check alone.
           if(merge == MergeType.Greater){
                float _newVal = (content < _oValue? _oValue : content);
                SetValue (_newVal, true);
           }else if(merge == MergeType.Incremental){

                if(!loaded){float tCont = content;}

                if(SaveCentral.saveCount.content > SaveCentral.saveCountServer.content)
                {
                }else if (SaveCentral.saveCount.content <= SaveCentral.saveCountServer.content)
                {
                    m_base = _oValue;
                }

                SecurePlayerPrefs.SetFloat("base_" + key, m_base);
           }else if(merge == MergeType.Local){
               if(!HasKey()){
                   SetValue(_oValue, true);
               }
           }
           
       }
       SetDirty(_oValue != (merge == MergeType.Incremental? m_content + m_base : m_content), false);
       return 2;
   }

   public override void Erase ()
   {
        if(merge == MergeType.Incremental){
            m_base = 0;
        }
        m_content = defaultContent;
        base.Erase ();
   }
}

/// <summary>
/// Bool value stored in SecurePlayerPrefs as the int 1 or 0; there is no base part.
/// </summary>
public class PrefBool : Pref{
   public bool defaultContent;
   private bool m_content;

   public PrefBool(string _key, MergeType _merge, bool _default, bool _preload = false){
       key   = _key;
       checkedKey = false;
       loaded = false;
       defaultContent = _default;
       merge = _merge;
       if(_preload){
           bool t = content;
       }
   }

   public bool content{
       get{ 
           if(!loaded){
               // Any nonzero stored int reads as true.
               m_content = SecurePlayerPrefs.GetInt(key, defaultContent? 1: 0) != 0;    
                loaded = true;
                GetDirty();
           }
           return m_content;
        }
   }

   public override void Save (){
       if(deferred){
           deferred = false;
           SecurePlayerPrefs.SetInt(key, m_content? 1: 0);
           SaveDirty();
       }
   }

   public override void UploadReq(Dictionary<string, object> _updater, string _path){
       if(GetDirty()){
           _updater[_path + key] = content;
       }
   }

   public void SetValue(bool _value, bool _deferred = false){
        if(!loaded){
            bool t = content;
        }
       if (_value != m_content){
           hasKey = true;
           checkedKey = true;
           m_content = _value;
            deferred = _deferred;
           if(!_deferred){
               SecurePlayerPrefs.SetInt (key, (m_content? 1: 0));
           }
           SetDirty(true, _deferred); 
       }
   }

   public override string ToSaveString()
    {
       return key + "\n" + (content ? "1" : "0") + "\n";
    }

   public override int Merge(object _value, bool _override = false){
       bool _oValue = (bool)_value;
       if(_override || merge == MergeType.Server){
            SetValue(_oValue, true);
       }else{
           if(merge == MergeType.Greater){
               // Greater acts as OR and Lower as AND, so true wins under Greater and false wins
               // under Lower.
               SetValue ((content || _oValue), true);
           }else if(merge == MergeType.Lower){
               SetValue ((content && _oValue), true);
           }else if(merge == MergeType.Local){
               if(!HasKey()){
                   SetValue(_oValue, true);
               }
           }
       }
       // Dirty whenever the local value disagrees with the incoming one after the merge.
       SetDirty(_oValue != m_content, false);
       return 2;
   }

   public override void Erase ()
   {
        m_content = defaultContent;
        base.Erase ();
   }
}
/// <summary>
/// String value; its text form is URL-escaped.
/// </summary>
public class PrefString : Pref{
   private string defaultContent;
   private string m_content;

   public PrefString(string _key, MergeType _merge, string _default, bool _preload = false){
       key   = _key;
       checkedKey = false;
       loaded = false;
       defaultContent = _default;
       merge = _merge;
       if(_preload){
           string t = content;
       }
   }

   public string content{
       get{ 
           if(!loaded){
               m_content = SecurePlayerPrefs.GetString(key, defaultContent);    
                loaded = true;
                GetDirty();
           }
           return m_content;
        }
   }

   public override void Save (){
        if(deferred){
           deferred = false;
            SecurePlayerPrefs.SetString(key, m_content);
            SaveDirty();
        }
   }

   public override void UploadReq(Dictionary<string, object> _updater, string _path){
       if(GetDirty()){
           _updater[_path + key] = content;
       }
   }

   public void SetValue(string _value, bool _deferred = false){
        if(!loaded){
            string t = content;
        }
       if (_value != m_content){
           hasKey = true;
           checkedKey = true;
           m_content = _value;
            deferred = _deferred;
           if(!_deferred){
               SecurePlayerPrefs.SetString (key, m_content);
           }
           SetDirty(true, _deferred);  
       }
   }

   public override string ToSaveString()
    {
        // Escaping keeps newlines in the value from breaking the key/value line pairs.
        return key + "\n" + UnityEngine.WWW.EscapeURL(content) + "\n";
    }

   public override int Merge(object _value, bool _override = false){
       // Reverses the escaping that ToSaveString applies.
       string _oValue = UnityEngine.WWW.UnEscapeURL((string)_value);
       if(_override || merge == MergeType.Server){
            SetValue( _oValue, true);
       }else{
           // Every type except Local replaces the local string; Local never takes the server
           // value, even when no local key exists.
           if(merge != MergeType.Local){
               SetValue( _oValue, true);
           }
       }
       // Always clean after a merge, so a string differing from the server is not queued for
       // upload by Merge.
       SetDirty(false, false);
       return 2;
   }

   public override void Erase ()
   {
        m_content = defaultContent;
        base.Erase ();
   }
}

/// <summary>
/// Fixed-length group of PrefBool elements sharing one merge type, stored under keys such as key_0
/// and key_1; the array's own inherited value fields go unused.
/// </summary>
public class PrefBoolArray: Pref{
   public PrefBool[] prefs;

   public PrefBoolArray(string _key, MergeType _merge, bool _default, int _length, bool _preload = false){
       key   = _key;
       merge = _merge;
       prefs = new PrefBool[_length];
       for(int i = 0; i<_length; i++){
            // Each element gets the same default and preload choice.
            prefs[i] = new PrefBool(_key + "_" + i, _merge, _default, _preload);
       }
   }

   public override void Save (){
        for(int i = 0; i<prefs.Length; i++){
           prefs[i].Save();
        }  
   }

   public override void UploadReq(Dictionary<string, object> _updater, string _path){
       for(int i = 0; i<prefs.Length; i++){
           // Nests each element under the array key: path "p/" and key "a" give the entry
           // "p/a/a_0".
           prefs[i].UploadReq(_updater, _path + key + "/");

       }
   }

   public override string ToSaveString()
    {
        // Writes the key and the element count, then each element's key and value lines: "a\n2\n"
        // followed by the lines for "a_0" and "a_1".
        string _s = key + "\n" + prefs.Length + "\n";

        for(int i = 0; i<prefs.Length; i++){
           _s +=  prefs[i].ToSaveString();

        }
        return _s;
    }

   /// <summary>
   /// Dirty when any element is dirty; checking stops at the first dirty element.
   /// </summary>
   public override bool GetDirty(){
        for(int i = 0; i<prefs.Length; i++){
           if(prefs[i].GetDirty()){return true;}

        }
        return false;
   }

   public override void SetDirty(bool _value, bool _deferred){
        for(int i = 0; i<prefs.Length; i++){
           prefs[i].SetDirty(_value, _deferred);

        }
   }

   /// <summary>
   /// Expects a dictionary keyed by element key.
   /// </summary>
   public override int Merge(object _value, bool _override = false){
       Dictionary<string, object> _obj = (Dictionary<string, object>)_value;

       // Starts at 2 and adds each merged element's 2: with three elements and two keys present,
       // the result is 6.
       int bytes = 2;
       for(int i = 0; i<prefs.Length; i++){
           string _key = key + "_" + i;
           if(_obj.ContainsKey(_key)){
               object _o = _obj[_key];
               bytes += prefs[i].Merge(_o, _override);
           }else{
               // Elements the server lacks are marked dirty at once so that the next upload
               // includes them.
               prefs[i].SetDirty(true, false);
           }
       }
       return bytes;
   }

   public override void Erase ()
   {
        for(int i = 0; i<prefs.Length; i++){
           prefs[i].Erase();
        }
   }
}



/// <summary>
/// Int counterpart of PrefBoolArray, with the same key scheme, upload paths and merge counting.
/// </summary>
public class PrefIntArray :Pref{
   
    public PrefInt[] prefs; 
    
    public PrefIntArray(string _key, MergeType _merge, int _default, int _length, bool _preload = false){
        key = _key;
        merge = _merge;
        prefs = new PrefInt[_length];
        for (int i = 0; i < _length; i++)
        {
            prefs[i] = new PrefInt(_key + "_" + i, _merge, _default, _preload);
        }
    }

    public override void Save(){
        for(int i = 0; i<prefs.Length; i++){
           prefs[i].Save();
        }
    }

    public override void UploadReq(Dictionary<string, object> _updater, string _path){
        for (int i = 0; i < prefs.Length; i++)
        {
            prefs[i].UploadReq(_updater, _path + key + "/");
        }
    
   }
   public override string ToSaveString()
    {
        string _s = key + "\n" + prefs.Length + "\n";

        for(int i = 0; i<prefs.Length; i++){
           _s +=  prefs[i].ToSaveString();

        }
       return _s;
    }

   /// <summary>
   /// Dirty when any element is dirty; checking stops at the first dirty element.
   /// </summary>
   public override bool GetDirty(){
        for(int i = 0; i<prefs.Length; i++){
           if(prefs[i].GetDirty()){return true;}
        }
        return false;
    }

   public override void SetDirty(bool _value, bool _deferred){
        for(int i = 0; i<prefs.Length; i++){
           prefs[i].SetDirty(_value, _deferred);
        }
    }

    /// <summary>
    /// Expects a dictionary keyed by element key; missing elements are marked dirty, and the return
    /// is 2 plus 2 for each element that was merged.
    /// </summary>
    public override int Merge(object _value, bool _override = false){
       Dictionary<string, object> _obj = (Dictionary<string, object>)_value;

       int bytes = 2;
       for(int i = 0; i<prefs.Length; i++){
           string _key = key + "_" + i;
           if(_obj.ContainsKey(_key)){
               object _o = _obj[_key];
               bytes += prefs[i].Merge(_o, _override);
           }else{
               prefs[i].SetDirty(true, false);
           }
       }
       return bytes;
   }

   public override void Erase ()
    {
        for (int i = 0; i < prefs.Length; i++)
        {
            prefs[i].Erase();
        }
    }
}
