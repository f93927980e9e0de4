/*
 * Declares master-data tables and their row types. Each table class appends its fixed fileName to
 * the directory passed to its constructor and hands the result to the inherited Load. It then
 * stores itself in the inherited static instatnce, which other code reads as
 * MasterTableBase<T>.instatnce; the tutorial looks up monster rows through its AllDic this way.
 * Row classes only hold properties, and all but MasterBloodline have protected setters, so outside
 * code can only read them.
 */
using UnityEngine;
public class MasterBgBosses : MasterTableBase<MasterBgBoss>
{
    public static readonly string fileName = "bgboss";

    public MasterBgBosses(string filePath)
    {
        // The directory is concatenated as is, with no separator added, so it must already end
        // with one: a filePath of "Data/" loads "Data/bgboss". Every other table in this file
        // builds its path the same way.
        this.Load(filePath + fileName);
        // This is assigned only after Load returns, so a Load that throws leaves instatnce at its
        // previous value. Building a second table of the same type replaces the first as the
        // shared instance.
        instatnce = this;
    }
}
public class MasterBgBoss : MasterBase
{
    public MasterBgBoss()
    {
    }

    public string ID
    {
        get;
        protected set;
    }
    public string EventID
    {
        get;
        protected set;
    }
    public int Pro
    {
        get;
        protected set;
    }
}

public class MasterBloodlines : MasterTableBase<MasterBloodline>
{
    public static readonly string fileName = "bloodline";

    public MasterBloodlines(string filePath)
    {
        this.Load(filePath + fileName);
        instatnce = this;
    }
}
public class MasterBloodline : MasterBase
{
    /// <summary>
    /// Unlike the other rows, MasterBloodline has public setters, so any code can change ID, EM or
    /// SM after loading.
    /// </summary>
    public MasterBloodline(){}
    public string ID
    {
        get;
        set;
    }
    public float EM
    {
        get;
        set;
    }
    public float SM
    {
        get;
        set;
    }
}

public class MasterBosses : MasterTableBase<MasterBoss>
{
    public static readonly string fileName = "boss";

    public MasterBosses(string filePath)
    {
        this.Load(filePath + fileName);
        instatnce = this;
    }
}
public class MasterBoss : MasterBase
{
    public MasterBoss()
    {
    }

    public string ID
    {
        get;
        protected set;
    }
    public string Name
    {
        get;
        protected set;
    }
    public string Desc
    {
        get;
        protected set;
    }
    public string Icon
    {
        get;
        protected set;
    }
    public string TwitterText
    {
        get;
        protected set;
    }
}

public class MasterEvents : MasterTableBase<MasterEvent>
{
    public static readonly string fileName = "event";

    public MasterEvents(string filePath)
    {
        this.Load(filePath + fileName);
        instatnce = this;
    }
}
public class MasterEvent : MasterBase
{
    public MasterEvent()
    {
    }

    public string ID
    {
        get;
        protected set;
    }
    public string Name
    {
        get;
        protected set;
    }
    public int CostPoint
    {
        get;
        protected set;
    }
    public string Desc
    {
        get;
        protected set;
    }

    public string GetDesc
    {
        get
        {
            // Turns the two-character sequence backslash plus n, as stored in the data, into real
            // line breaks, so "A\nB" read from the file shows as A and B on two lines. Desc must
            // be non-null, or the call to Replace on it throws.
            return this.Desc.Replace("\\n", "\n");
        }
    }

    public int GetPt
    {
        get;
        protected set;
    }
    public int GetExp
    {
        get;
        protected set;
    }
    public int Pro
    {
        get;
        protected set;
    }
    public int ProcessTime
    {
        get;
        protected set;
    }
    public string BossID
    {
        get;
        protected set;
    }
}

public class MasterFgBosses : MasterTableBase<MasterFgBoss>
{
    public static readonly string fileName = "fgboss";
    public MasterFgBosses(string filePath)
    {
        this.Load(filePath + fileName);
        instatnce = this;
    }
}
public class MasterFgBoss : MasterBase
{
    public MasterFgBoss()
    {
    }

    public string ID
    {
        get;
        protected set;
    }
    public string EventID
    {
        get;
        protected set;
    }
    public int Pro
    {
        get;
        protected set;
    }
}

public class MasterHeroes : MasterTableBase<MasterHeroe>
{
    public static readonly string fileName = "heroes";

    public MasterHeroes(string filePath)
    {
        this.Load(filePath + fileName);
        instatnce = this;
    }
}
