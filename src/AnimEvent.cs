/*
 * Forwards each animation event's tag string from AnimEventRecv to the funcAnimEventRecv callback,
 * doing nothing while no callback is set.
 */
using UnityEngine;

/// <summary>
/// Animation.Play再生ユーティリティ（アニメーションイベントの送信機能を付加）
/// </summary>
public class AnimEvent : MonoBehaviour
{
    /// 再生終了時の処理（外部セットコールバック）
    public _AnimEventRecv funcAnimEventRecv = null;
    public delegate void _AnimEventRecv(string strTag = "");

    /// アニメイベントから送られてくる関数
    public void AnimEventRecv(string strTag)
    {
        if (funcAnimEventRecv != null)
            funcAnimEventRecv(strTag);
    }
}
