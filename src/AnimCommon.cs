/// <summary>
/// Runs simple per-frame tweens on one GameObject: a colour fade on an Image or Text, a local
/// position move, a scale, a number counter, a sprite frame sequence and a shake of the
/// RectTransform anchored position, plus a rotation played as a legacy Animation clip. Each Add
/// method stores its settings in fields for that kind and puts the kind into the anims list, and
/// calling it again replaces the earlier settings. Update runs the step method of every listed kind
/// once per frame. The step methods remove their kind and invoke its callback when they reach their
/// end. A static flag pauses Update for every instance at once.
/// </summary>
public class AnimCommon : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// These values are the entries of anims; Rotate is put in the list but Update never steps it,
    /// and only the clip event removes it.
    /// </summary>
    public enum AnimType
    {
        ColorT = 0, // 颜色渐隐
        PosT = 1, // 位置移动
        ScaleT = 2, // 等比缩放
        Number = 3, // 数字变化
        Rotate = 4,
        SpriteT = 5, // 帧动画
        Shake = 6, // 晃动
    }
    /// <summary>
    /// Receives the kind that finished; for sprites it is also passed at the end of each repeated
    /// pass.
    /// </summary>
    public delegate void AnimCallback(AnimType t);
    /// <summary>
    /// Receives the interpolated value on every frame of a Number animation.
    /// </summary>
    public delegate void FrameCallback(float currentNumber);
    /// <summary>
    /// Frame time in seconds, so the fade, scale and number durations are in seconds.
    /// </summary>
    private float deltaTime { get { return UnityEngine.Time.deltaTime; } }
    private UnityEngine.Animation _anim;
    private UnityEngine.Animator _animator;
    /// <summary>
    /// Every Add method removes its kind before adding it, so each kind appears at most once;
    /// Update tests with Contains, so list order has no effect.
    /// </summary>
    private System.Collections.Generic.List<AnimType> anims = new System.Collections.Generic.List<AnimType>();
    /// <summary>
    /// Returns the existing component or adds one, so repeated calls on the same object share one
    /// set of animation state.
    /// </summary>
    public static AnimCommon GetAnim(UnityEngine.GameObject obj)
    {
        AnimCommon anim = obj.GetComponent<AnimCommon>();
        if (anim == null)
        {
            anim = obj.AddComponent<AnimCommon>();
        }
        return anim;
    }
    /// <summary>
    /// Stops only the Update-driven kinds; fields and callbacks keep their values, and a playing
    /// Rotate clip is left running.
    /// </summary>
    public void ClearAnim()
    {
        anims.Clear();
    }
    private UnityEngine.Color endCl;
    private float timeCl;
    private float currentTimeCl;
    private AnimCallback callbackAlpah;
    /// <summary>
    /// The start colour comes from an Image first, else from a Text; with neither, startCl keeps
    /// whatever it held before.
    /// </summary>
    public void AddAnimAlpah(UnityEngine.Color endCl, float timeCl, AnimCallback callback = null)
    {
        anims.Remove(AnimType.ColorT);
        anims.Add(AnimType.ColorT);
        this.endCl = endCl;
        callbackAlpah = callback;
        if (this.GetComponent<UnityEngine.UI.Image>() != null)
        {
            startCl = this.GetComponent<UnityEngine.UI.Image>().color;
        }
        else if (this.GetComponent<UnityEngine.UI.Text>() != null)
        {
            startCl = this.GetComponent<UnityEngine.UI.Text>().color;
        }
        this.timeCl = timeCl;
        currentTimeCl = 0;
    }
    UnityEngine.Color startCl;
    /// <summary>
    /// The blend factor is elapsed time over duration, clamped to 1: with a duration of 0.5 s,
    /// after 0.25 s t is 0.5 and the colour is halfway; with a zero duration the first frame
    /// already gives t = 1.
    /// </summary>
    private void AlpahAction()
    {
        currentTimeCl += deltaTime;
        float t = 0;
        if (currentTimeCl > timeCl)
        {
            t = 1;
        }
        else
        {
            t = currentTimeCl / timeCl;
        }
        UnityEngine.Color color = UnityEngine.Color.Lerp(startCl, endCl, t);
        if (this.GetComponent<UnityEngine.UI.Image>() != null)
        {
            this.GetComponent<UnityEngine.UI.Image>().color = color;
        }
        else if (this.GetComponent<UnityEngine.UI.Text>() != null)
        {
            this.GetComponent<UnityEngine.UI.Text>().color = color;
        }
        else
        {
            // Returning here leaves ColorT in anims, so the step repeats every frame and the
            // callback is not reached.
            return;
        }
        if (color == endCl)
        {
            anims.Remove(AnimType.ColorT);
            if (callbackAlpah != null)
            {
                callbackAlpah(AnimType.ColorT);
            }
        }
    }
    AnimCallback callbackPos;
    private void MoveAnimEvent()
    {
        anims.Remove(AnimType.PosT);
        if (callbackPos != null)
        {
            callbackPos(AnimType.PosT);
        }
    }
    UnityEngine.Vector3 endPos;
    UnityEngine.Vector3 startPos;
    UnityEngine.Transform endTrs;
    UnityEngine.Vector3 offset;
    float speedPos;
    public void AddAnimPos(UnityEngine.Vector3 endPos, float speed, AnimCallback callback = null)
    {
        anims.Remove(AnimType.PosT);
        anims.Add(AnimType.PosT);
        callbackPos = callback;
        this.endPos = endPos;
        endTrs = null;
        // speed is a distance per frame passed to MoveTowards, not a duration.
        speedPos = speed;
    }
    /// <summary>
    /// Follows endTrs each frame, so the target moves if that transform moves, until the next
    /// AddAnimPos with a plain position clears it.
    /// </summary>
    public void AddAnimPos(UnityEngine.Transform endTrs, UnityEngine.Vector3 offset, float speed, AnimCallback callback = null)
    {
        anims.Remove(AnimType.PosT);
        anims.Add(AnimType.PosT);
        callbackPos = callback;
        this.endTrs = endTrs;
        this.offset = offset;
        speedPos = speed;
    }
    private void PosAction()
    {
        UnityEngine.Vector3 end = endPos;
        if (endTrs != null)
        {
            end = endTrs.localPosition;
            end += offset;
        }
        // MoveTowards moves at most speedPos per frame and lands exactly on the target when it is
        // within reach: a distance of 10 at speed 3 gives 3, 6, 9, then 10 on the fourth frame.
        transform.localPosition = UnityEngine.Vector3.MoveTowards(transform.localPosition, end, speedPos);
        if (transform.localPosition == end)
        {
            anims.Remove(AnimType.PosT);
            if (callbackPos != null)
            {
                callbackPos(AnimType.PosT);
                // Only this kind drops its callback after calling it, so a later finish without a
                // new Add call invokes nothing.
                callbackPos = null;
            }
        }
    }
    AnimCallback callbackShake;
    float speedShake;
    float currentSpeedShake;
    int currentOffsetShake = 1;
    int timesShake = 1;
    UnityEngine.Vector2 offectShake;
    UnityEngine.Vector2 orgPosShake;
    /// <summary>
    /// The current anchored position is saved as the rest point, so the object needs a
    /// RectTransform.
    /// </summary>
    public void AddAnimShake(int times, float speed, UnityEngine.Vector2 offset, AnimCallback callback = null)
    {
        anims.Remove(AnimType.Shake);
        anims.Add(AnimType.Shake);
        callbackShake = callback;
        orgPosShake = this.GetComponent<UnityEngine.RectTransform>().anchoredPosition;
        timesShake = times;
        speedShake = speed;
        offectShake = offset;
        currentSpeedShake = 0;
        currentOffsetShake = 1;
    }
    /// <summary>
    /// Each time speedShake seconds pass, the sign flips and the object jumps to the rest point
    /// plus or minus the offset: with times 3 and offset (5,0) it goes to -5, +5, -5, and the
    /// fourth tick restores it and finishes.
    /// </summary>
    private void ShakeAction()
    {
        currentSpeedShake += UnityEngine.Time.deltaTime;
        if (currentSpeedShake >= speedShake)
        {
            currentSpeedShake = 0;
            if (timesShake > 0)
            {
                currentOffsetShake = currentOffsetShake * -1;
                this.GetComponent<UnityEngine.RectTransform>().anchoredPosition = orgPosShake + offectShake * currentOffsetShake;
                timesShake--;
            }
            else
            {
                anims.Remove(AnimType.Shake);
                if (callbackShake != null)
                {
                    callbackShake(AnimType.Shake);
                }
                // The callback runs before this reset, so it sees the object still at its last
                // offset.
                this.GetComponent<UnityEngine.RectTransform>().anchoredPosition = orgPosShake;
            }
        }
    }
    AnimCallback callbackRotate;
    /// <summary>
    /// Plays on the object's Animation component, added when it has none; endPos and timeRotate
    /// are not used, the clip always swings between -45 and 45 degrees on z over 0.3 seconds.
    /// </summary>
    public void AddAnimRotate(UnityEngine.Vector3 endPos, float timeRotate, AnimCallback callback = null)
    {
        anims.Remove(AnimType.Rotate);
        anims.Add(AnimType.Rotate);
        callbackRotate = callback;
        if (_anim == null)
        {
            _anim = this.GetComponent<UnityEngine.Animation>();
            if (_anim == null)
                _anim = gameObject.AddComponent<UnityEngine.Animation>();
        }
        // The clip is rebuilt on every call, and an earlier clip under the same name is removed
        // before the new one is added.
        var clip00 = _anim.GetClip("Rotate");
        if (clip00 != null)
            _anim.RemoveClip(clip00);
        clip00 = new UnityEngine.AnimationClip();
        UnityEngine.AnimationEvent evenCB = new UnityEngine.AnimationEvent();
        // The event calls RotateAnimEvent by name at 0.3 s, so renaming that method stops the
        // completion callback.
        evenCB.functionName = "RotateAnimEvent";
        evenCB.time = 0.3f;
        clip00.AddEvent(evenCB);
        clip00.legacy = true;
        UnityEngine.Quaternion curRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, -45));
        UnityEngine.Quaternion t2Rotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 45));
        // The four quaternion components are each interpolated linearly between the two Euler
        // rotations; only z and w change, since x and y are 0 at both ends.
        clip00.SetCurve(string.Empty, typeof(UnityEngine.RectTransform), "localRotation.x", UnityEngine.AnimationCurve.Linear(0, curRotation.x, 0.3f, t2Rotation.x));
        clip00.SetCurve(string.Empty, typeof(UnityEngine.RectTransform), "localRotation.y", UnityEngine.AnimationCurve.Linear(0, curRotation.y, 0.3f, t2Rotation.y));
        clip00.SetCurve(string.Empty, typeof(UnityEngine.RectTransform), "localRotation.z", UnityEngine.AnimationCurve.Linear(0, curRotation.z, 0.3f, t2Rotation.z));
        clip00.SetCurve(string.Empty, typeof(UnityEngine.RectTransform), "localRotation.w", UnityEngine.AnimationCurve.Linear(0, curRotation.w, 0.3f, t2Rotation.w));
        clip00.wrapMode = UnityEngine.WrapMode.PingPong;
        _anim.AddClip(clip00, "Rotate");
        _anim.Play("Rotate", UnityEngine.PlayMode.StopSameLayer);
    }
    /// <summary>
    /// Removing Rotate from anims does not stop the clip, which keeps playing under its PingPong
    /// wrap mode.
    /// </summary>
    private void RotateAnimEvent()
    {
        anims.Remove(AnimType.Rotate);
        if (callbackRotate != null)
        {
            callbackRotate(AnimType.Rotate);
        }
    }
    AnimCallback callbackSprite;
    UnityEngine.Sprite startSprite;
    float timeSpeedSp;
    float currentTimeSp;
    System.Collections.Generic.List<string> sprites;
    string[] spritesBak;
    int repeat;
    AnimCallback repeakCallback;
    /// <summary>
    /// timeSp is the time for one pass, split evenly over the names: 0.6 s with 3 names gives 0.2 s
    /// per frame; an empty list makes the interval infinite or NaN, and no frame ever advances.
    /// </summary>
    public void AddAnimSprite(System.Collections.Generic.List<string> sprites, float timeSp = 0, int repeat = 1, AnimCallback callback = null, AnimCallback repeakCallback = null)
    {
        anims.Remove(AnimType.SpriteT);
        anims.Add(AnimType.SpriteT);
        timeSpeedSp = timeSp / sprites.Count;
        callbackSprite = callback;
        // The caller's list is held by reference and emptied by SpriteAction; spritesBak is the
        // copy used for refills.
        this.sprites = sprites;
        spritesBak = new string[sprites.Count];
        sprites.CopyTo(spritesBak);
        this.repeat = repeat;
        this.repeakCallback = repeakCallback;
    }
    private void SpriteAction()
    {
        currentTimeSp += UnityEngine.Time.deltaTime;
        // Once the list is empty, one extra tick goes to refilling or finishing: with repeat 2 and
        // 3 names, ticks 1–3 show frames, tick 4 refills and calls repeakCallback, ticks 5–7 show
        // frames and tick 8 finishes.
        if (currentTimeSp >= timeSpeedSp)
        {
            if (sprites.Count > 0)
            {
                // Each name is loaded through the resource manager, and the object needs an Image
                // to receive the sprite.
                var sp = Scripts.Manager.RefManager.resourceManager.LoadLocalSprite(sprites[0]);
                this.GetComponent<UnityEngine.UI.Image>().sprite = sp;
                sprites.RemoveAt(0);
            }
            else
            {
                // A repeat of 0 loops forever with no callbacks; a negative repeat, like 1, ends
                // after one pass.
                if (repeat == 0)
                {
                    sprites.AddRange(spritesBak);
                }
                else if (repeat > 1)
                {
                    sprites.AddRange(spritesBak);
                    if (repeakCallback != null)
                    {
                        repeakCallback(AnimType.SpriteT);
                    }
                    repeat--;
                }
                else
                {
                    anims.Remove(AnimType.SpriteT);
                    if (callbackSprite != null)
                    {
                        callbackSprite(AnimType.SpriteT);
                    }
                }
            }
            currentTimeSp = 0;
        }
    }
    UnityEngine.Vector3 startSc;
    UnityEngine.Vector3 endSc;
    float timeSc;
    float currentTimeSc;
    AnimCallback callbackScale;
    public void AddAnimScale(UnityEngine.Vector3 endSc, float timeSc, AnimCallback callback = null)
    {
        anims.Remove(AnimType.ScaleT);
        anims.Add(AnimType.ScaleT);
        this.endSc = endSc;
        this.timeSc = timeSc;
        callbackScale = callback;
        currentTimeSc = 0;
        // The current scale is taken as the start, so a scale started during another scale begins
        // from wherever that one had reached.
        startSc = transform.localScale;
    }
    /// <summary>
    /// Same clamping as the fade; scale reaches endSc exactly once t is 1.
    /// </summary>
    private void ScaleAction()
    {
        currentTimeSc += deltaTime;
        float t = 0;
        if (currentTimeSc > timeSc)
        {
            t = 1;
        }
        else
        {
            t = currentTimeSc / timeSc;
        }
        UnityEngine.Vector3 scale = UnityEngine.Vector3.Lerp(startSc, endSc, t);
        transform.localScale = scale;
        if (scale == endSc)
        {
            anims.Remove(AnimType.ScaleT);
            if (callbackScale != null)
            {
                callbackScale(AnimType.ScaleT);
            }
        }
    }
    float endNb;
    float timeNb;
    float currentTimeNb;
    AnimCallback callbackNumber;
    FrameCallback frameCallback;
    float startNb;
    /// <summary>
    /// frameCallback must not be null, since NumberAction calls it without a check.
    /// </summary>
    public void AddAnimNumber(float startNb, float endNb, float timeNb, FrameCallback frameCallback, AnimCallback callback = null)
    {
        anims.Remove(AnimType.Number);
        anims.Add(AnimType.Number);
        this.endNb = endNb;
        this.timeNb = timeNb;
        callbackNumber = callback;
        this.frameCallback = frameCallback;
        currentTimeNb = 0;
        this.startNb = startNb;
    }
    /// <summary>
    /// Reports the blended value every frame: from 0 to 100 over 2 s, it reports 25 after 0.5 s.
    /// </summary>
    private void NumberAction()
    {
        currentTimeNb += deltaTime;
        float t = 0;
        if (currentTimeNb > timeNb)
        {
            t = 1;
        }
        else
        {
            t = currentTimeNb / timeNb;
        }
        var snb = UnityEngine.Mathf.Lerp(startNb, endNb, t);
        frameCallback(snb);
        if (snb == endNb)
        {
            anims.Remove(AnimType.Number);
            if (callbackNumber != null)
            {
                callbackNumber(AnimType.Number);
            }
        }
    }
    /// <summary>
    /// Shared by all instances; while it is false no step runs and no timer advances, but a Rotate
    /// clip keeps playing.
    /// </summary>
    private static bool _animationStatus = true;
    public static void StartAnim()
    {
        _animationStatus = true;
    }
    public static void StopAnim()
    {
        _animationStatus = false;
    }
    private void StopAnim(AnimType animType)
    {
        anims.Remove(animType);
    }
    private void Update()
    {
        if (anims.Count == 0 || !_animationStatus)
            return;
        // A completion callback that starts a kind tested further down this method makes that kind
        // take its first step in the same frame.
        if (anims.Contains(AnimType.ColorT))
        {
            AlpahAction();
        }
        if (anims.Contains(AnimType.PosT))
        {
            PosAction();
        }
        if (anims.Contains(AnimType.ScaleT))
        {
            ScaleAction();
        }
        if (anims.Contains(AnimType.Number))
        {
            NumberAction();
        }
        if (anims.Contains(AnimType.SpriteT))
        {
            SpriteAction();
        }
        if (anims.Contains(AnimType.Shake))
        {
            ShakeAction();
        }
    }
}
