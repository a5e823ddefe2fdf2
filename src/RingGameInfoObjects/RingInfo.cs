/*
 * Records what one step did to the board. RingBackStep pairs a list of rings that were put down
 * with a list of rings that were removed. Each entry keeps the ring's colour, anchor index and
 * ring type. PutRingInfo also keeps the prefab's starting position and, when the ring has a child,
 * the child's colour and type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RingGameInfoObjects
{
    public class PutRingInfo
    {
        public Color _color;                                                                //被添加的戒指颜色
        /// <summary>
        /// Index of the anchor slot the ring was placed on, as also stored in
        /// RemoveRingInfo.AnchorIndex.
        /// </summary>
        public int AnchorIndex;                                                             //被添加ring的位置
        public bool HaveChild;                                                              //添加的ring是否带有子环
        public Vector3 OriPos;                                                              //Ring预制体最初位置
        public RingsController.RingType ringtype;                                           //添加的大戒指类型
        public RingsController.RingType childRingtype;                                       //添加的小戒指类型
        public Color ChildColor;                                                            //添加的小戒指颜色

        public PutRingInfo(Color _color, int AnchorIndex, bool HaveChild, Vector3 OriPos,
            Color ChildColor, RingsController.RingType ringtype, RingsController.RingType childRingtype) {
            this._color = _color;
            this.AnchorIndex = AnchorIndex;
            this.HaveChild = HaveChild;
            this.OriPos = OriPos;
            this.ChildColor = ChildColor;
            this.ringtype = ringtype;
            this.childRingtype = childRingtype;
        }

        /// <summary>
        /// For rings without a child. ChildColor stays the all-zero default, and childRingtype
        /// stays default(RingType), which is 0 and matches none of the named values (they start at
        /// 1).
        /// </summary>
        public PutRingInfo(Color _color, int AnchorIndex, bool HaveChild, Vector3 OriPos, RingsController.RingType ringtype) {
            this.OriPos = OriPos;
            this._color = _color;
            this.AnchorIndex = AnchorIndex;
            this.HaveChild = HaveChild;
            this.ringtype = ringtype;
        }
    }

    public class RemoveRingInfo
    {
        public Color _color;                                                                //被移除的戒指颜色
        public int AnchorIndex;                                                             //被移除ring的位置
        public RingsController.RingType ringtype;                                           //被移除的戒指类型

        public RemoveRingInfo (Color _color , int AnchorIndex ,  RingsController.RingType ringtype)
        {
            this._color = _color;
            this.AnchorIndex = AnchorIndex;
            this.ringtype = ringtype;
        }
    }

    /// <summary>
    /// Neither list is created here; both are null until a caller assigns them.
    /// </summary>
    public class RingBackStep
    {
        /// <summary>
        /// Holds a position vector for the step; nothing in this class sets it.
        /// </summary>
        public Vector3 OriVector;
        public List<PutRingInfo> PutRingInfoList;                                          //添加戒指的信息
        public List<RemoveRingInfo> RemoveRingInfoList;                                    //移除戒指的信息
    }
}
