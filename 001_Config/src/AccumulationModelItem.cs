/*
 * Holds the player's 3D model on a step. It loads the model and its effects on the TransparentFX
 * layer and plays its animator states by name. EatProp makes copies of prop items fly into the
 * model while the originals are hidden. Awake must run before any other call, since it sets up the
 * animator and the anchor points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AccumulationModelItem : MonoBehaviour
{
    private Animator mAnimator;
    private Transform ModelTrans;
    private Transform EffectTrans;
    private GameObject PropItem;

    private GameObject Model;
    private UIReference ModelReference;
    private UIReference r;

    void Awake()
    {
        if (r == null)
        {
            r = GetComponent<UIReference>();
            ModelTrans = r.ObjectList[0].transform;
            EffectTrans = r.ObjectList[1].transform;
            // The model is loaded once, and only when r is still unset, so a repeated Awake
            // neither reloads it nor swaps the animator.
            Model = AccUtils.LoadModel("TaiTan", ModelTrans);
            mAnimator = Model.GetComponent<Animator>();
            ModelReference = Model.GetComponent<UIReference>();
            UICenter.ChangeLayer(Model, LayerMask.NameToLayer("TransparentFX"));
        }
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayAni(string ani)
    {
        mAnimator.Play(ani);
    }

    /// <summary>
    /// The coroutine yields 0.6 s, even for an empty list, which still plays "eat".
    /// </summary>
    public IEnumerator EatProp(List<AccumulationPropItem> Items)
    {
        float delay = 0.6f;
        PlayAni("eat");
        Transform root = ModelReference.ObjectList[0].transform;
        for (int i = 0; i < Items.Count; i++)
        {
            AccumulationPropItem Item = Items[i];
            // Each copy is parented under slot 0 of the model's reference and given the original's
            // local position, rotation and scale values. It then slides to that root's origin and
            // is destroyed when the 0.6 s move ends.
            PropItem = Instantiate(Item.gameObject) as GameObject;
            UICenter.ChangeLayer(PropItem, LayerMask.NameToLayer("TransparentFX"));
            PropItem.transform.parent = root;
            PropItem.transform.localPosition = Item.transform.localPosition;
            PropItem.transform.localRotation = Item.transform.localRotation;
            PropItem.transform.localScale = Item.transform.localScale;
            // The original prop is hidden, not destroyed, so SetInfo can show it again.
            Item.ShowHide(false);
            StartCoroutine(AccUtils.LocalMoveTo(PropItem.transform, Vector3.zero, delay));
            Destroy(PropItem, delay);
        }
        yield return new WaitForSeconds(0.6f);
    }

    /// <summary>
    /// Every effect goes on the model's layer and is destroyed after time seconds.
    /// </summary>
    public void PlayEffect(string name,float time)
    {
        GameObject fx = AccUtils.LoadEffect(name, EffectTrans);
            UICenter.ChangeLayer(fx, LayerMask.NameToLayer("TransparentFX"));
        Destroy(fx, time);
    }
}
