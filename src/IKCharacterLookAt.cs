/*
 * Turns this character's spine, neck and head toward another character's head with FinalIK's
 * AimIK. BeginLookAt finds the "Bip001 Head" bone on both rigs and reuses or adds an AimIK
 * component. It aims the head's local Y axis at weight 0.8 along a Spine1, Neck, Head chain,
 * targeting the other head. EndLookAt destroys the component, and OnDestroy calls it.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using UnityEngine;
using RootMotion.FinalIK;

public class IKCharacterLookAt : MonoBehaviour
{

       public GameObject m_targetCharacter;

       AimIK ik;

       public void BeginLookAt(GameObject target)
       {
              if (!target)
              {
                     return;
              }

              // Stored before the bone checks, so it changes even when a check below returns and
              // leaves any earlier aim untouched.
              m_targetCharacter = target;

              //获取目的地的骨骼
              Transform targetHead = null;
              GameHelper.FindChildRecursive(target.transform, "Bip001 Head", ref targetHead);

              if (!targetHead)
              {
                     return;
              }

              //获取自己的骨骼
              Transform head = null;
              GameHelper.FindChildRecursive(this.gameObject.transform, "Bip001 Head", ref head);
              if (!head)
              {
                     return;
              }

              if (!ik)
              {
                     ik = this.gameObject.GetComponent<AimIK>();
                     if (!ik)
                     {
                            ik = this.gameObject.AddComponent<AimIK>();
                     }
              }

              //头部旋转轴设置
              ik.solver.transform = head;
              ik.solver.axis = new Vector3(0, 1);
              ik.solver.IKPositionWeight = 0.8f;

              //设置IK链
              List<Transform> list = new List<Transform>();
              string[] keys = { "Bip001 Spine1", "Bip001 Neck", "Bip001 Head" };
              GameHelper.FindChildrenRecursive(this.gameObject.transform, keys, ref list);
              ik.solver.SetChain(list.ToArray(), head);

              //开始看向目标脸部位置
              ik.solver.target = targetHead;
              ik.enabled = true;
       }

       public void EndLookAt()
       {
              if (ik)
              {
                     // After destruction the ik field compares as false, so the next BeginLookAt
                     // adds a fresh AimIK.
                     GameObject.Destroy(ik);
              }
       }

       void OnDestroy()
       {
              EndLookAt();
       }
}
