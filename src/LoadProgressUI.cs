/*
 * Shows a loading bar that averages the progress of a list of load handles. Callers add handles
 * with AddHandle, or wrap a scene transition in Begin and EndBegin, and then call StartProgress,
 * which runs IEHandleProgress on LoadManager's instance. Each frame the coroutine sums handle
 * progress, updates the slider, the text and the callbacks, and reveals the panel once uiDelay
 * seconds have passed. When the bar reaches 1, the total is zero, or Cancel is called, it clears
 * the handle list, resets its flags and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 加载进度条
/// 1. 支持转场动画过渡结束后在显示进度条功能（根据传过来的动画时长）
/// 
/// </summary>
public class LoadProgressUI : MonoBehaviour
{

    public Action<LoadProgressUI, float> onUpdate;
    public Action<LoadProgressUI> onCompleted;

    private float startProgressTime;

    [SerializeField]
    private Slider Progress;
    [SerializeField]
    private Image Background;

    [SerializeField]
    private Text txtPro;

    private float uiDelay = 0.5f;

    public List<LoadingProgressInfo> progressHandlesList = new List<LoadingProgressInfo>();

    bool begin {
        get;
        set;
    }

    bool endBegin {
        get;
        set;
    }

    /// <summary>
    /// 是否正在处理进度加载，加载结束会重置为 false
    /// </summary>
    /// <value><c>true</c> if this instance is in IE handle progress; otherwise, <c>false</c>.</value>
    bool isInIEHandleProgress {
        get;
        set;
    }

    /// <summary>
    /// Gets the duration.
    /// </summary>
    /// <value>The duration.</value>
    public float ProgressTime {
        get {
            if (isInIEHandleProgress) {
                // Uses realtimeSinceStartup, so the elapsed time ignores Time.timeScale; the
                // property reads 0 while no pass is running.
                return Time.realtimeSinceStartup - startProgressTime;
            }
            return 0;
        }
    }

    bool cancel {
        get;
        set;
    }

    public bool StartProgress()
    {
        return StartProgress(0);
    }

    public bool StartProgress(float _uiDelay)
    {
        return StartProgress(null,null,_uiDelay);
    }

    /// <summary>
    /// Start the specified _onUpdate and _onCompleted.
    /// </summary>
    /// <param name="_onUpdate">_onUpdate.</param>
    /// <param name="_onCompleted">_onCompleted.</param>
    public bool StartProgress(Action<LoadProgressUI, float> _onUpdate, Action<LoadProgressUI> _onCompleted, float _uiDelay)
    {
        // The delay is stored before the busy check, so a rejected call still replaces the delay
        // used by the running pass.
        uiDelay = _uiDelay;
        if (isInIEHandleProgress == true) {
            return false;
        }
        // The coroutine is hosted on LoadManager's instance, so it can start and keep running
        // while this panel's GameObject is still inactive.
        LoadManager.Instance.StartCoroutine(IEHandleProgress(_onUpdate, _onCompleted));
        // StartCoroutine runs the coroutine up to its first yield before returning, so this is
        // true only while a pass is still going. With an empty handle list, or handles that are
        // already complete, the pass has already cleaned up and the method returns false.
        return isInIEHandleProgress;
    }

    IEnumerator IEHandleProgress(Action<LoadProgressUI, float> _onUpdate, Action<LoadProgressUI> _onCompleted)
    {
        if (isInIEHandleProgress == true)
            yield break;
        onUpdate = _onUpdate;
        onCompleted = _onCompleted;
        isInIEHandleProgress = true;
        startProgressTime = Time.realtimeSinceStartup;
        if (progressHandlesList.Count <= 0) {//如果没有加载的资源
            cancel = true;
        }
        while (cancel == false) {
            if (ProgressTime > uiDelay && !this.gameObject.activeSelf) {
                this.gameObject.SetActive(true);
            }
            float total = 0;
            float current = 0;
            foreach (LoadingProgressInfo _info in progressHandlesList) {
                // Level and Resources handles weigh 1 each, while a Custom handle weighs its
                // maxProgress. For example, a Level handle at 0.5 plus the Begin placeholder (max
                // 0.01) at 0.01 gives 0.51 / 1.01, about 0.505.
                if (_info.Type != LoadingProgressInfo.ProgressType.Custom) {
                    total++;
                }
                else {
                    total += _info.maxProgress;
                }
                // The sum is read before each handle's Update, so changes made by its onUpdate
                // callback show in the next frame's total.
                current += _info.CurrentProcress;
                _info.Update(this);
            }
            if (total == 0) {
                break;
            }
            var _pro = Mathf.Clamp(current / total, 0, 1);

            SetCurrentProgress(_pro);
            if (onUpdate != null) {
                onUpdate(this, _pro);
            }
            // Clamp caps the ratio at 1, so the pass ends when every handle reaches its weight;
            // onCompleted is cleared so it fires once.
            if (_pro == 1f) {//完成进度条
                if (onCompleted != null) {
                    onCompleted(this);
                    onCompleted = null;
                }
                onUpdate = null;
                break;
            }
            yield return null;
        }
        // This cleanup runs on every exit path (completion, cancel, empty list or zero total), but
        // onCompleted is not called on cancel.
        progressHandlesList.Clear ();
        cancel = false;
        isInIEHandleProgress = false;
        if (this.gameObject.activeSelf)
            this.gameObject.SetActive(false);
    }

    public LoadingProgressInfo AddHandle(LoadingProgressInfo.ProgressType _type, Action<LoadProgressUI, LoadingProgressInfo> _onUpdate, Action<LoadProgressUI, LoadingProgressInfo> _onCompleted, float maxProgress = 1)
    {
        // Begin clears the list, so handles added before Begin are dropped.
        LoadingProgressInfo _hasInfo = new LoadingProgressInfo(_type, _onCompleted, _onUpdate);
        _hasInfo.maxProgress = maxProgress;
        progressHandlesList.Add(_hasInfo);
        return _hasInfo;
    }

    /// <summary>
    /// 在转换动画之前 调用
    /// </summary>
    public void Begin()
    {
        if (begin == false) {
            begin = true;
            endBegin = false;
            progressHandlesList.Clear();
            // A Custom placeholder with weight 0.01 and progress 0 keeps the bar short of 100%
            // while the transition animation plays.
            progressHandlesList.Add(new LoadingProgressInfo(LoadingProgressInfo.ProgressType.Custom, null, null));
            progressHandlesList[0].maxProgress = 0.01f;
        }
    }

    /// <summary>
    /// 在转换动画之后 调用
    /// </summary>
    public void EndBegin() {
        if (begin == true && endBegin == false) {
            begin = false;
            endBegin = true;
            if (progressHandlesList.Count > 0) {
                // Completing the placeholder in slot 0, where Begin put it, lets the bar finish
                // once the other handles do.
                progressHandlesList[0].customProgress = 0.01f;
            }
        }
    }

    /// <summary>
    /// Cancel this instance.
    /// </summary>
    public void Cancel()
    {
        // This only sets a flag, which the loop reads at the top of its next frame.
        if (isInIEHandleProgress == true)
            cancel = true;

    }

    public void SetCurrentProgress(float progress)
    {
        Progress.value = Mathf.Clamp(progress, 0, 1);
        if (txtPro != null)
            txtPro.text = (progress * 100).ToString("0") + "%";
    }
    public void SetBackground(string name)
    {
        M_SetBackground(name);

    }
    void M_SetBackground(string name)
    {
        Sprite sprite = Func.getResourcesImage("icon/Load/" + name);
        M_SetBackground(sprite);
    }
    void SetBackground(Sprite sprite)
    {
        M_SetBackground(sprite);
    }
    void M_SetBackground(Sprite sprite)
     {
         Background.sprite = sprite;
     }
}

/// <summary>
///加载的资源
/// </summary>
public class LoadingProgressInfo
{
    /// <summary>
    /// 进度条的类型
    /// </summary>
    public ProgressType Type;

    public AsyncOperation levelAsync;
    public ResourceRequest resourcesRequest;
    public float customProgress;

    public Action<LoadProgressUI, LoadingProgressInfo> onCompleted;
    public Action<LoadProgressUI, LoadingProgressInfo> onUpdate;
    public float maxProgress = 1;

    public enum ProgressType
    {
        None = -1,
        Level,
        Resources,
        Custom,
    }

    public LoadingProgressInfo()
    {
    }

    public LoadingProgressInfo(ProgressType _type, Action<LoadProgressUI, LoadingProgressInfo> _onCompleted, Action<LoadProgressUI, LoadingProgressInfo> _onUpdate)
    {
        Type = _type;
        onCompleted = _onCompleted;
        onUpdate = _onUpdate;
    }

    public float CurrentProcress {
        get {
            switch (Type)
            {
                case ProgressType.Resources:
                    if (resourcesRequest != null)
                        return resourcesRequest.progress;
                    break;
                case ProgressType.Level:
                    if (levelAsync != null)
                        return levelAsync.progress;
                    break;
                case ProgressType.Custom:
                    // Custom progress is clamped to 0..maxProgress, so it never counts for more
                    // than its weight.
                    return Mathf.Clamp(customProgress, 0, maxProgress);
                default:
                    return 0;
            }
            // Resources and Level handles that have no request yet report 0.
            return 0;
        }
    }

    public bool isDone {
        get;
        private set;
    }

    public void Update(LoadProgressUI ui)
    {
        if (isDone == false) {
            var _pro = CurrentProcress;
            if (onUpdate != null) {
                onUpdate(ui, this);
            }
            // A Custom handle is done at its maxProgress and the other types at 1. Once done, the
            // handle is skipped, and both callbacks are cleared after onCompleted fires.
            if (_pro >= (Type == ProgressType.Custom ? maxProgress : 1)) {
                isDone = true;
                if (onCompleted != null) {
                    onCompleted(ui, this);
                    onCompleted = null;
                    onUpdate = null;
                }
            }
        }
    }

}
