/*
 * Runs a ring-stacking puzzle on nine anchors. Rings are spawned in batches at the born points and
 * dragged onto anchors, and each anchor holds at most one ring of each of three sizes. A drop
 * clears same-coloured rings that either fill one anchor or run through a line of three anchors.
 * Update feeds CheckMovement, and a drop passes through CheckOverlapWithAnchor,
 * CheckCanRemoveAnchorRing and RemoveRings before CheckGameOverAndBornRing spawns the next batch,
 * advances the tutorial or starts the resurrection flow. Every drop pushes an entry on
 * ringBackStepList, which the rollback prop pops, and in timed mode a falling bar ends the run
 * when it runs out.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
/// <summary>
/// 游戏中控制器
/// 该控制器是主要的一个游戏控制器，
/// </summary>
public class PlayManagerController : PlayController {

	/// <summary>
	/// Confirmation panel opened by SameColorPropClick and RollBackPropClick and closed by
	/// Prop_Click_0, Prop_Click_1 and CallBack_Prop_Click_2.
	/// </summary>
	public GameObject propUserUI;

	/// <summary>
	/// Which prop the open panel confirms: 1 is same-colour removal, 2 is rollback and 0 is none;
	/// the click handlers set it and the confirm handlers read it.
	/// </summary>
	int propType;



	/// <summary>
	/// Pool that InitationRing draws every ring from, whether spawned, restored by rollback or made
	/// for the tutorial.
	/// </summary>
	[SerializeField]
	private RingPool ringPool;

	/// <summary>
	/// Parent of rings that sit on no anchor: fresh batches, and rings being destroyed, which are
	/// moved here so that anchor child counts stop including them at once.
	/// </summary>
	[SerializeField]
	private GameObject OutermostObject;

	/// <summary>
	/// Spawn positions; SpawRings makes one single or double ring per entry, so a batch has
	/// bornPointList.Count rings.
	/// </summary>
	[SerializeField]
	private List<GameObject> bornPointList;

	/// <summary>
	/// The nine anchors, which the line table in SetSamLineAnchorIdxAndDestoryType treats as a 3x3
	/// grid numbered row by row (0,1,2 / 3,4,5 / 6,7,8). A ring is on an anchor exactly when it is
	/// a child of that anchor's transform.
	/// </summary>
	[SerializeField]
	private List<GameObject> anchorList;

	[SerializeField]
	private RemoveRingParticlePool removeRingParticlePool;

	/// <summary>
	/// Combo multiplier display, shown only outside endless mode.
	/// </summary>
	[SerializeField]
	private GameObject MultipleText;

	[SerializeField]
	private FlyScorePool flyScorePool;
	/// <summary>
	/// Target the flying score animation heads toward.
	/// </summary>
	[SerializeField]
	private GameObject scoreRect;

	/// <summary>
	/// Time bar whose world y is its fill: 0 means full and -GameBgHeight means empty; it is shown
	/// only in timed mode.
	/// </summary>
	[SerializeField]
	private GameObject TimeBg;

	[SerializeField] private GameObject anchors;

	/// <summary>
	/// Same-colour prop; its RingSameColorController.color is the colour it removes, and
	/// ChangeSameColorProp keeps it on a colour present on the board.
	/// </summary>
	[SerializeField] private GameObject sameColorProp;

	[SerializeField] private GameObject sameColorPropIcon;


	[SerializeField] private GameObject TimeFreezeProp;

	[SerializeField] private GameObject RollBackProp;

	/// <summary>
	/// Pool of line effects drawn across cleared lines.
	/// </summary>
	[SerializeField]
	private RemoveRingLinePool removeRingLinePool;

	[SerializeField]
	private GameObject timeFreezeBg;

	[SerializeField]
	private GameObject frezzSnowParticle;

	[SerializeField]
	private GameObject popWindowText;

	[SerializeField]
	private RingMagicWandParticlePool ringMagicWandParticlePool;

	/// <summary>
	/// Overlay pulsed by WaringBg when the bar is low.
	/// </summary>
	[SerializeField]
	private GameObject warningBg;

	[SerializeField]
	private GameObject starInfo;

	[SerializeField]
	private GameObject title;

	/// <summary>
	/// Texts for tutorial steps one to four, swapped in and out by the LearnStep methods.
	/// </summary>
	[SerializeField]
	private GameObject learnOneText;

	[SerializeField]
	private GameObject learnTwoText;

	[SerializeField]
	private GameObject learnThreeText;

	[SerializeField]
	private GameObject learnFourText;

	[SerializeField]
	private GameObject arrows;
	[SerializeField]
	private GameObject learnPanel;

	[SerializeField] private GameObject rollBackPropButton;
	/// <summary>
	/// Buttons that ChangeLearnFingerLittle moves the tutorial finger onto.
	/// </summary>
	[SerializeField] private GameObject sameColorPropButton;
	[SerializeField] private GameObject timeFreezePropButton;
	/// <summary>
	/// Hidden during the tutorial and shown again by LearnToNormal.
	/// </summary>
	[SerializeField] private GameObject stagebox;

	[SerializeField]
	private GameObject gameoverPanel;

	// 以下是拖拽相关

	private bool hold = false;

	/// <summary>
	/// World position of the ring when the drag started.
	/// </summary>
	protected Vector3 originPos;

	/// <summary>
	/// Ring being dragged, or null; RingMoveToOri and mouse release both clear it.
	/// </summary>
	private GameObject holdGameObject;

	// 当前批次出出的环
	private List<RingGameInfoObjects.BornRingInfo> bornRingInfoList;
	/// <summary>
	/// Rings of the current batch that have not been placed yet. A successful drop removes its
	/// ring, and an empty list tells CheckGameOverAndBornRing to spawn the next batch.
	/// </summary>
	private List<GameObject> bornRingList;

	// 所有环移动的存储
	private List<RingGameInfoObjects.RingBackStep> ringBackStepList;

	// 出环的步数记录
	private int bornRingStep = 0;

	// 出环改变出环方式
	private Vector3 originMousePosInWorld;

	// 当前批次刷出来的环信息
	public static RingGameInfoObjects.BornRingInfo currentBornRing;
	/// <summary>
	/// Index into bornRingInfoList of currentBornRing. Both are static and outlive this instance:
	/// WaitInitGame resets both, while LearnStep4 resets only currentBornRing.
	/// </summary>
	private static int currentBoringringIndex = 0;

	// 连续消除状态, 默认为0表示连续状态初状态
	private int step = 0;

	// 当前场景的宽高
	private float GameBgHeight;

	// 时间条动画
	private Tween timeBgTween;

	// 警告动画
	private Tween warningTween;

	/// <summary>
	/// Visible world width, set together with GameBgHeight in WaitInitGame.
	/// </summary>
	protected float GameBgWidth;

	// 当前分数
	private int currentScore;

	// 是否处于道具教学
	private bool learnSameColorProp;
	/// <summary>
	/// True while the time-freeze tutorial waits for its free use; learnSameColorProp plays the
	/// same role for the same-colour prop.
	/// </summary>
	private bool learnTimeFreezeProp;

	/// <summary>
	/// Counts tutorial starts in this instance; the checks against 0 and 1 let each prop tutorial
	/// start at most once per instance.
	/// </summary>
	[HideInInspector]
	public int learnSameColorTime;
	[HideInInspector]
	public int learnTimeFreezeTime;

	/// <summary>
	/// Running popup sequence, or null when none; PopWindowComRemove restarts it instead of
	/// stacking a second one.
	/// </summary>
	public Sequence PopWindowSeq;

	// 空余anchor个数
	private int emptyAnchorNum = 9;

	// 下一次改变时间条速度的分数
	private float NextChangeTimeScore = 30f;

	/// <summary>
	/// Holds a duration in seconds that is passed to the bar tween; it starts at the base time and
	/// ChangeTimeBgTween recomputes it.
	/// </summary>
	private float TimeBgTweenTimeScale = 1f;

	// 新手教学步骤
	private int learnStep = 1;

	// 探测是否该显示可以用颜色消除道具
	public class SamePropRemoveInfo {
		public GameObject ring;
		public int anchorIndex;

		public SamePropRemoveInfo(GameObject ring, int anchorIndex) {
			this.ring = ring;
			this.anchorIndex = anchorIndex;
		}
	}

	// 依据连消的消除的环
	private class DetoryRingInfo : IEquatable<DetoryRingInfo> {
		public GameObject Ring;
		public int AnchorIdx;
		// 对应anchor中的child下表，方便连消消除动画
		public int AnchorChidIdx;

		public DetoryRingInfo(GameObject Ring, int AnchorIdx, int AnchorChidIdx) {
			this.Ring = Ring;
			this.AnchorIdx = AnchorIdx;
			this.AnchorChidIdx = AnchorChidIdx;
		}

        /// <summary>
        /// Two entries match when they describe the same anchor slot and a ring of the same size,
        /// nesting flag and spawn position. Union in AddDestoryRingAndAddDestoryType relies on this
        /// to count a ring once when several lines or the single-anchor clear pick it up.
        /// </summary>
        public bool Equals(DetoryRingInfo other)
        {
			RingsController otherConptroller = other.Ring.GetComponent<RingsController>();
			RingsController ringsController = Ring.GetComponent<RingsController>();
			return ringsController.ChildRing == otherConptroller.ChildRing && ringsController.ringtype == otherConptroller.ringtype && ringsController.oriPoSition == otherConptroller.oriPoSition && AnchorIdx == other.AnchorIdx && AnchorChidIdx == other.AnchorChidIdx;
		}

		// Union compares by hash first: equal entries (one ring of one anchor) must hash alike.
		public override int GetHashCode() {
			// Child indexes 0 to 2 and anchors 0 to 8 give each slot its own value; for example,
			// anchor 4, slot 2 hashes to 42.
			return AnchorIdx * 10 + AnchorChidIdx;
		}
    }

	// 一次连消的类型描述
	// Type 描述是那种消除
	// Color 消除的iconcolor
	private class DestoryTypeInfo {
		/// <summary>
		/// Values 1 to 8 name the cleared line, as mapped in CreateAnPlayRemoveAniByDestoryType; 9
		/// marks a full single anchor.
		/// </summary>
		public int Type;
		public Color _color;

		public DestoryTypeInfo(int Type, Color color) {
			this.Type = Type;
			this._color = color;
		}
	}

    public void OnDisable()
    {
		DisableFunc();
	}

	/// <summary>
	/// 在primaryRingList找出大于10的ringType
	/// </summary>
	/// <param name="ringTypes"></param>
	/// <returns></returns>
	private List<int> GetRingTypesMoreThanTen(List<int> ringTypes) {
		// Type codes 1, 2 and 3 are single rings of that size, and two-digit codes are doubles, so
		// a code above ten means a double.
		List<int> ringTypesMoreThanTen = new List<int>();
		foreach (var type in ringTypes){
			if (type > 10){
				ringTypesMoreThanTen.Add(type);
			}
		}
		return ringTypesMoreThanTen;
	}

	/// <summary>
	/// 在primaryRingList找出小于10的ringType
	/// </summary>
	/// <param name="ringTypes"></param>
	/// <returns></returns>
	private List<int> GetRingTypesLessThanTen(List<int> ringTypes) {
		List<int> ringTypesLessThanTen = new List<int>();
		foreach (var type in ringTypes){
			if (type < 10){
				ringTypesLessThanTen.Add(type);
			}
		}
		return ringTypesLessThanTen;
	}

	// 依据数字类型改变返回对应的geme ring type
	public RingsController.RingType GetEnumRingType(int _type) {
		// Maps a size digit to its enum and falls back to LITTLE for any digit other than 1, 2 or
		// 3; GetIntRingType does the reverse.
		switch (_type){
			case 1:
				return RingsController.RingType.LITTLE;
			case 2:
				return RingsController.RingType.MIDDLE;
			case 3:
				return RingsController.RingType.LARGE;
			default:
				return RingsController.RingType.LITTLE;
		}
	}

	/// <summary>
	/// 在出生点上放环
	/// </summary>
	/// <param name="ringTypeList">当前anchor上拥有的环</param>
	private void SpawRings(List<int> ringTypeList) {
		// currentBornRing supplies the colour palette and the chance, out of 300, of a forced
		// double; emptyAnchorNum is whatever the last GetAllRingTypes call left.
		RingGameInfoObjects.BornRingInfo currentRingInfo = currentBornRing;
		List<int> colorIndexList = currentRingInfo.GetColorIntList();
		int fullDoubleRingPer = currentRingInfo.fullDoubleRingPer;

		// With more than six empty anchors only doubles are offered, so on an empty board with 9
		// empty anchors the whole batch is doubles.
		if (emptyAnchorNum > 6) {
			ringTypeList = GetRingTypesMoreThanTen(ringTypeList);
		}

		List<int> ringTypesMoreThanTen = new List<int>();

		// With no empty anchor the doubles are split out and at most one of them can return
		// through the chance check below; the rest of the batch draws from singles.
		if (emptyAnchorNum == 0) {
			ringTypesMoreThanTen = GetRingTypesMoreThanTen(ringTypeList);
			// 当anchor都没有空余的时候，只会剩下小与10的环
			ringTypeList = GetRingTypesLessThanTen(ringTypeList);
		}

		// 小于10的单环数量
		int ldCount = 0;
		// 大于10的双环数目
		int bdCount = 0;
		// 每个出生点生成一组
		for (int i = 0; i < bornPointList.Count; i++) {
			int index = -1;
			int ringType;
			
			// 在ringTypeList添加新的双环。首先判断封顶的双环不为0，其次判断此时的anchor为空的时候执行，再次防止全部生成双环，数目为1
			if (bdCount < 1 && emptyAnchorNum == 0 && ringTypesMoreThanTen.Count > 0 && UnityEngine.Random.Range(0, 300) < fullDoubleRingPer) {
				ringType = ringTypesMoreThanTen[UnityEngine.Random.Range(0, ringTypesMoreThanTen.Count)];
			} else {
				index = UnityEngine.Random.Range(0, ringTypeList.Count);
				ringType = ringTypeList[index];
			}

			
			// The spawn point is converted into this object's local space and passed as both the
			// spawn position and the origin position.
			Vector3 position = transform.InverseTransformPoint(bornPointList[i].transform.position);

			if (ringType > 10) {
				bdCount++;
				// 是双环的情况
				// 现将环的大小提取出来
				int innerIndex = ringType / 10;
				int outerIndex = ringType % 10;
				
				// 随机出颜色
				Color innerColor = ApplicationRingModel.ringColorList[colorIndexList[UnityEngine.Random.Range(0, colorIndexList.Count)]];
				Color outerColor = ApplicationRingModel.ringColorList[colorIndexList[UnityEngine.Random.Range(0, colorIndexList.Count)]];

				// 根据环的大小确定从哪里开始刷出
				if (innerIndex > outerIndex) {
					GameObject go = InitationRing(GetEnumRingType(innerIndex), innerColor, position, position, true, OutermostObject.transform, false);
					GameObject childGo = InitationRing(GetEnumRingType(outerIndex), outerColor, position, position, false, go.transform, true);
					bornRingList.Add(go);
				} else {
					GameObject go = InitationRing(GetEnumRingType(innerIndex), outerColor, position, position, true, OutermostObject.transform, false);
					GameObject childGo = InitationRing(GetEnumRingType(outerIndex), innerColor, position, position, false, go.transform, true);
					bornRingList.Add(go);
				}

				// After a double, zero to two empty anchors make the rest of the batch singles.
				// Otherwise the drawn entry is removed to lower repeats, but only while at least
				// three entries remain.
				if (emptyAnchorNum >= 0 && emptyAnchorNum <= 2) {
					ringTypeList = GetRingTypesLessThanTen(ringTypeList);
				} else {
					if (index > -1 && ringTypeList.Count > 2) {
						ringTypeList.RemoveAt(index);
					}
				}
			} else {
				// 小于10的情况

				Color RingsColor = ApplicationRingModel.ringColorList[colorIndexList[UnityEngine.Random.Range(0, colorIndexList.Count)]];

				ldCount++;
				GameObject go = InitationRing(GetEnumRingType(ringType), RingsColor, position, position, true, OutermostObject.transform, false);
				bornRingList.Add(go);

				// Until the third single, the pool steers the next pick. Three to five empty
				// anchors switch to doubles, one or two switch after the second single, and other
				// counts just drop the drawn entry. For example, with 4 empty anchors a first
				// single makes the next two picks doubles.
				if (ldCount != 3){
					if (emptyAnchorNum >= 3 && emptyAnchorNum <= 5) {
						ringTypeList = GetRingTypesMoreThanTen(ringTypeList);
					} else if (emptyAnchorNum >= 1 && emptyAnchorNum <= 2) {
						if (ldCount == 2) {
							ringTypeList = GetRingTypesMoreThanTen(ringTypeList);
						} else {
							if (index > -1 && ringTypeList.Count > 2) {
								ringTypeList.RemoveAt(index);
							}
						}
					} else {
						if (index > -1 && ringTypeList.Count > 2) {
							ringTypeList.RemoveAt(index);
						}
					}
				}
			}
		}

		// Plays the pop-in for the new batch; the batch counter may then move currentBornRing on
		// to the next config.
		ChangeBornRingScale();
		
		bornRingStep++;

		ChangeBoringByStep(bornRingStep);
	}

	// 相同颜色消除道具
	public void SameColorPropRemoveRing(Color color, bool isLearn) {

		// World start point of the wand particles, read from the prop's RectTransform position.
		Vector3 v = Camera.main.ScreenToWorldPoint(sameColorProp.GetComponent<RectTransform>().position);
		
		// Removals are appended to the newest undo step, which belongs to the last drop, so a
		// later rollback restores these rings along with that drop. SameColorPropClick refuses to
		// run while this list is empty.
		RingGameInfoObjects.RingBackStep ringBackStep = ringBackStepList[ringBackStepList.Count - 1];
		List<RingGameInfoObjects.RemoveRingInfo> removeRingList = ringBackStep.RemoveRingInfoList;

		List<SamePropRemoveInfo> ringList = new List<SamePropRemoveInfo>();

		// 依次查找每个anchor的环，找到和要消除道具颜色相同的环，放入ringList
		for (int i = 0; i < anchorList.Count; i++) {
			List<GameObject> ringsList = GetAnchorChildRingByAnchorIndex(i);
			if (ringsList.Count != 0) {
				for (int j = 0; j < ringsList.Count; j++) {
					GameObject ring = ringsList[j];
					Color ringColor = ring.GetComponent<SpriteRenderer>().color;
					// Matches on the SpriteRenderer colour, the same colour the clear checks
					// compare.
					if (ringColor == color) {
						ringList.Add(new SamePropRemoveInfo(ring, i));
					}
				}
			}
		}

		// No ring has that colour, so the click lock is released and nothing is removed.
		if (ringList.Count <= 0) {
			sameColorClick = false;
			return; 
		}

		MusicController.PlaySoundByName("rings_Magicwand2");

		for (int i = 0; i < ringList.Count; i++) {
			SamePropRemoveInfo info = ringList[i];
			GameObject ring = info.ring;
			Color ringColor = ring.GetComponent<SpriteRenderer>().color;
			GameObject go = ringMagicWandParticlePool.GetPooledObject();
			go.SetActive(true);
			// Each ring is destroyed when its particle arrives, and each arrival refreshes the
			// prop colour and releases the click lock.
			go.GetComponent<RingMagicWandParticle>().Option(v, ringColor, ring.transform.position, () => {
				DestroyRing(ring, null);
				ChangeSameColorProp();
				sameColorClick = false;
			});

			// The undo record is written at once, before the particles land, with the ring's
			// colour, anchor and size.
			removeRingList.Add(new RingGameInfoObjects.RemoveRingInfo(ringColor, info.anchorIndex, ring.GetComponent<RingsController>().ringtype));
		}

		ringBackStep.RemoveRingInfoList = removeRingList;

		ringBackStepList[ringBackStepList.Count - 1] = ringBackStep;

		// Only the tutorial path reruns the game-over and spawn check from here.
		if (isLearn)
			CheckGameOverAndBornRing();
	}

	/// <summary>
	/// Set while a same-colour removal is pending. It is cleared on cancel, on failed payment, when
	/// no ring matches, or as each wand particle lands.
	/// </summary>
	private bool sameColorClick = false; // 节流点击方法
	/// <summary>
	/// Set for 0.5 s after the rollback button is pressed; either lock blocks both prop buttons.
	/// </summary>
	private bool rollBackClick = false; // 节流点击方法

	public void SameColorPropClick() {
		// A removal needs an undo step to append to, so the button does nothing before the first
		// drop.
		if (sameColorClick || rollBackClick || ringBackStepList == null || ringBackStepList.Count < 1)
			return;

		var colorList = GetExistColor();
		var propColor = sameColorProp.GetComponent<RingSameColorController>().color;

		// If the prop's colour has left the board, the press only rerolls the colour.
		if (!colorList.Contains(propColor)) {
			ChangeSameColorProp();
			return;
		}

		sameColorClick = true;
		

		MusicController.PlaySoundByName("button");
		
		propType = 1;
		propUserUI.SetActive(true);
	}

	// 改变环的出现方式，持续0.528s，分为两部（0.297，0.231）出现
	private void ChangeBornRingScale() {
		// Each ring pops from scale 0 to 1.08 over 0.297 s and settles to 1 over 0.231 s, 0.528 s
		// in all, with one independent sequence per ring.
		for (int i = 0; i < bornRingList.Count; i++) {
			GameObject ring = bornRingList[i];
			ring.transform.localScale = Vector3.zero;

			Sequence seq = DOTween.Sequence();
			seq.Append(ring.transform.DOScale(1.08f, 0.297f));
			seq.Append(ring.transform.DOScale(1.0f, 0.231f));
		}
	}

	/// <summary>
	/// 等待游戏初始化
	/// </summary>
	/// <returns></returns>
	IEnumerator WaitInitGame() {
		// orthographicSize is half the view height, so size 5 with aspect 0.5625 gives a 10 by
		// 5.625 world view; the time bar spans this height.
		Camera ca = Camera.main;
		GameBgHeight = ca.orthographicSize * 2;
		GameBgWidth = GameBgHeight * ca.aspect;
		TimeBgTweenTimeScale = RingsFinalData.TimeModelBaceTimeSeconds;

		// 初始化三种类型的环
		List<int> ringTypes = new List<int> { 1, 2, 3, 12, 23, 13 };

		bornRingList = new List<GameObject>();

		// Endless and timed modes read different spawn config lists. Timed mode also starts the
		// watcher that offers the time-freeze tutorial once the bar passes half.
		if (ApplicationRingModel.CurrentModel == RingsFinalData.ModelEndlessName) {
			bornRingInfoList = ApplicationRingModel.RingEndLessBornRingInfoList;
			TimeBg.SetActive(false);
		} else {
			TimeBg.SetActive(true);
			bornRingInfoList = ApplicationRingModel.RingTimeBornRingInfoList;
			if (ApplicationRingModel.LearnTimeFreezeProp == false) {
				StartCoroutine(CheckCanLeanTimeFreezeProp());
			}
		}

		// The spawn config restarts at its first entry on every initialisation.
		currentBornRing = bornRingInfoList[0];
		currentBoringringIndex = 0;

		// A null mode is handled like endless here.
		if (ApplicationRingModel.CurrentModel == null || ApplicationRingModel.CurrentModel == RingsFinalData.ModelEndlessName) {
			MultipleText.SetActive(false);
			TimeFreezeProp.SetActive(false);
			RollBackProp.SetActive(true);
		} else {
			RollBackProp.SetActive(false);
			MultipleText.SetActive(true);
			TimeFreezeProp.SetActive(true);

			StartCoroutine(WaringBg());
			ApplicationRingModel.RingsTimeModelPauseWaring = false;
		}

		// Waits one frame before gameInAniController records its positions.
		yield return null;

		gameInAniController.SetOriInfo();

		gameInAniController.SetPosGameObject();

		// 1第一启动当前游戏
		if (ApplicationModel.RingsPlayTime <= 1) {
			anchors.SetActive(true);
			Stage.SetActive(false);
			stagebox.SetActive(false);
			InitLoopLearn();
		} else {
			// Anchor 4 is the centre. Each anchor starts at 30% of its offset from it with 0.4
			// alpha, so local (2, 2) around (0, 0) starts at (0.6, 0.6), and then springs back
			// over 0.5 s.
			Vector3 posInParent = anchorList[4].transform.localPosition;

			List<Vector3> targetPosList = new List<Vector3>();

			Color destoryColor = Color.white;
			destoryColor.a = 0.4f;

			for (int i = 0; i < anchorList.Count; i++) {
				GameObject go = anchorList[i];
				Transform transform = go.transform;
				Vector3 targetPos = transform.localPosition;
				targetPosList.Add(targetPos);
				var destoryPos = targetPos - posInParent;
				transform.localPosition = posInParent + destoryPos * 0.3f;
				go.gameObject.GetComponent<SpriteRenderer>().color = destoryColor;
			}

			// seq is reassigned for each anchor, so every anchor runs its own parallel sequence.
			Sequence seq = DOTween.Sequence();

			for (int i = 0; i < anchorList.Count; i++) {
				GameObject go = anchorList[i];
				Transform transform = go.transform;
				Vector3 orimove = targetPosList[i];

				seq = DOTween.Sequence();
				seq.Append(transform.DOLocalMove(orimove, 0.5f).SetEase(Ease.OutBack));
				seq.Join(go.gameObject.GetComponent<SpriteRenderer>().DOFade(1, 0.5f));
			}

			anchors.SetActive(true);

			Sequence seq0 = DOTween.Sequence();

			gameInAniController.GameInAni(seq0);

			seq0.AppendInterval(0.1f);

			// The first batch appears only after the entry animation finishes; it starts from all
			// six type codes, which SpawRings then filters.
			seq0.OnComplete(() => {
				ApplicationModel.preStageSinceTime = Time.timeSinceLevelLoad;
				ChangeBannerShow();
				// 在场景的出生点上放环
				SpawRings(ringTypes);
			});
		}
	}

	// Use this for initialization
	void Start() {
	}

	/// <summary>
	/// Matches DOTween's custom ease signature and returns 2 * time / duration, reaching 2 at the
	/// end; the last two parameters are ignored.
	/// </summary>
	public float MyLinearEase(float time, float duration, float overshootOrAmplitude, float period) {
		return time / duration * 2;
	}

	// 依据现在的步数改变出现的环的生成方式
	public void ChangeBoringByStep(int step) {
		// Once the batch count passes the current config's step, moves to the next config, at most
		// one per call and clamped at the last. For example, if config 0 has step 5, the sixth
		// batch switches to config 1.
		if (step > currentBornRing.step) {
			currentBoringringIndex++;
			if (currentBoringringIndex > bornRingInfoList.Count - 1) {
				currentBoringringIndex = bornRingInfoList.Count - 1;
			}
			currentBornRing = bornRingInfoList[currentBoringringIndex];
		}
	}

	/// <summary>
	/// Sends any held ring back to its origin before pausing, so a drag never survives a pause.
	/// </summary>
	public override void PauseFun() {
		RingMoveToOri();
		HideBanner();
		pause = true;
	}

	public void OnPauseBtnClick() {
		// Pause is ignored during the tutorial.
		if (isLearn == true)
			return;

		MusicController.PlaySoundByName("button");
		PauseFun();
		// In timed mode the bar tween is paused, and RingsTimeModelPauseWaring silences the
		// warning and tutorial watchers until BackGameOption clears it.
		if (ApplicationRingModel.CurrentModel == RingsFinalData.ModelTimeName && timeBgTween != null) {
			if (timeBgTween != null)
				timeBgTween.Pause<Tween>();

			ApplicationRingModel.RingsTimeModelPauseWaring = true;
		}
		LogController.GamePauseClick();
		PauseGame.SetActive(true);
		// The pause panel's content pops from scale 0 to full over 0.3 s.
		PauseGame.transform.GetChild(0).localScale = Vector3.zero;
		PauseGame.transform.GetChild(0).DOScale(1f, 0.3f);
	}

	public void OnStarInfoClick() {
		LogController.GameStarClick();
		MusicController.PlaySoundByName("button");
		OpenStore();
	}

	public void OpenStore() {
		storeStarInfo.SetActive(true);
		HideBanner();
	}

	/// <summary>
	/// Closes the reward panel, unpauses, and in timed mode resumes the bar and its watchers.
	/// </summary>
	public override void BackGameOption() {
		DebugUtils.DebugLog("Rings backGameOption");
		rewardStarPanel.SetActive(false);
		pause = false;

		ChangeBannerShow();

		if (ApplicationRingModel.CurrentModel == RingsFinalData.ModelTimeName) {
			ApplicationRingModel.RingsTimeModelPauseWaring = false;
			if (timeBgTween != null) {
				timeBgTween.Play<Tween>();
			}
		}
	}

	public void RollBackPropClick() {
		Debug.Log("----------------------------1");
		if (sameColorClick || rollBackClick) {
			return;
		}
		Debug.Log("----------------------------2");

		// Rollback needs at least one drop; step counts drops and is reset only by LearnStep4.
		if (step <= 0) {
			return;
		}
		Debug.Log("----------------------------3");

		if (ringBackStepList == null || ringBackStepList.Count == 0) {
			return;
		}
		Debug.Log("----------------------------4");

		rollBackClick = true;

		// This lock releases itself after 0.5 s, whereas sameColorClick waits for the panel or the
		// removal.
		var dotween = DOTween.Sequence();
		dotween.AppendInterval(0.5f).OnComplete(()=>{
			rollBackClick = false;
		});
		

		MusicController.PlaySoundByName("button");
		propType = 2;
		propUserUI.SetActive(true);
	}

	public void Prop_Click_0() {
		// Cancel releases the same-colour lock; rollBackClick releases itself.
		sameColorClick = false;
		propType = 0;
		propUserUI.SetActive(false);
	}

	public void Prop_Click_1() {
		Debug.Log("----------------------------1 , propType:" + propType);
		// Pays with stars for the prop recorded in propType.
		if (propType == 1) {
			Color color = sameColorProp.GetComponent<RingSameColorController>().color;

			// The tutorial use is free: it marks the prop as learned, unpauses and returns before
			// the shared reset at the end.
			if (learnSameColorProp) {
				ChangeBannerShow();
				learnSameColorProp = false;
				LogController.GamePropTutorialEnd(LogModel.Instance.propName.stick);
				ApplicationRingModel.LearnSameColorProp = true;
				pause = false;
				SameColorPropRemoveRing(color, true);
				return;
			} else {
				// With too few stars, the lock is released, the store opens, the panel closes and
				// a toast appears; nothing is spent.
				if (ApplicationModel.StarNum - ApplicationRingModel.SameColorPropCostStar < 0) {
					LogController.GamePropClick(ApplicationRingModel.SameColorPropCostStar, LogModel.Instance.propName.stick, false);
					sameColorClick = false;
					OpenStore();
					propType = 0;
					propUserUI.SetActive(false);
					ADS.Instance.showToast("星星数量不足");
					return;
				}

				LogController.GamePropClick(ApplicationRingModel.SameColorPropCostStar, LogModel.Instance.propName.stick, true);
				LogController.PropConsumeStarEvent(LogModel.Instance.propName.stick, ApplicationRingModel.SameColorPropCostStar, GameFinalData.RingsSceneName);

				// Stars are deducted right after the removal starts; the removal itself finishes
				// as the particles land.
				SameColorPropRemoveRing(color, false);

				ApplicationModel.StarNum -= ApplicationRingModel.SameColorPropCostStar;
				ApplicationRingModel.SameColorPropUseTime++;
			}
		} else if (propType == 2) {
			Color color = sameColorProp.GetComponent<RingSameColorController>().color;

			// Rollback follows the same star check; on success it restores the newest undo step
			// and then deducts.
			if (ApplicationModel.StarNum - ApplicationRingModel.RollBackPropCostStar < 0) {
				LogController.GamePropClick(ApplicationRingModel.RollBackPropCostStar, LogModel.Instance.propName.cancel, false);
				OpenStore();
				propType = 0;
				propUserUI.SetActive(false);
				ADS.Instance.showToast("星星数量不足");
				return;
			}

			LogController.GamePropClick(ApplicationRingModel.RollBackPropCostStar, LogModel.Instance.propName.cancel, true);
			LogController.PropConsumeStarEvent(LogModel.Instance.propName.cancel, ApplicationRingModel.RollBackPropCostStar, GameFinalData.RingsSceneName);

			RollBackOption();
			ApplicationModel.StarNum -= ApplicationRingModel.RollBackPropCostStar;
			ApplicationRingModel.RollBackPropUseTime++;
		}

		propType = 0;
		propUserUI.SetActive(false);
	}

	public void Prop_Click_2() {
		// Asks for a rewarded video, passing this object's name and the callback method's name;
		// CallBack_Prop_Click_2 applies the prop when the result is "success".
		ADS.Instance.showVideoADS(gameObject.name, "CallBack_Prop_Click_2", "9");
	}

	public void CallBack_Prop_Click_2(string msg) {
		// Any other result, null included, returns without touching propType or the panel.
		if (msg == null || "success" != msg) {
			return;
		}
		if (propType == 1) {
			Color color = sameColorProp.GetComponent<RingSameColorController>().color;

			if (learnSameColorProp) {
				ChangeBannerShow();
				learnSameColorProp = false;
				LogController.GamePropTutorialEnd(LogModel.Instance.propName.stick);
				ApplicationRingModel.LearnSameColorProp = true;
				pause = false;
				SameColorPropRemoveRing(color, true);
				return;
			} else {
				// Same flow as Prop_Click_1 but with no star check or deduction; the log calls
				// still pass the star cost.
				LogController.GamePropClick(ApplicationRingModel.SameColorPropCostStar, LogModel.Instance.propName.stick, true);
				LogController.PropConsumeStarEvent(LogModel.Instance.propName.stick, ApplicationRingModel.SameColorPropCostStar, GameFinalData.RingsSceneName);
				SameColorPropRemoveRing(color, false);
				ApplicationRingModel.SameColorPropUseTime++;
			}
		} else if (propType == 2) {
			LogController.GamePropClick(ApplicationRingModel.RollBackPropCostStar, LogModel.Instance.propName.cancel, true);
			LogController.PropConsumeStarEvent(LogModel.Instance.propName.cancel, ApplicationRingModel.RollBackPropCostStar, GameFinalData.RingsSceneName);

			RollBackOption();
			ApplicationRingModel.RollBackPropUseTime++;
		}

		propType = 0;
		propUserUI.SetActive(false);
	}

	// 依据回退数据进行回退
	public void DestroyRing(GameObject ring, Action callBack) {
		// Unity's null check also skips rings that were already destroyed. Reparenting first takes
		// the ring off its anchor at once, so the child counts used by clears and GetAllRingTypes
		// ignore it while its destroy animation runs.
		if (ring) {
			ring.transform.parent = OutermostObject.transform;
			var rc = ring.GetComponent<RingsController>();
			rc.Destroy(OutermostObject.transform, callBack);
		}
	}
	public void RollBackOption() {
		// Undoes the newest step, the last entry of ringBackStepList, which the rollback button
		// checks is present.
		RingGameInfoObjects.RingBackStep ringBackStep = ringBackStepList[ringBackStepList.Count - 1];

		List<RingGameInfoObjects.PutRingInfo> putRingList = ringBackStep.PutRingInfoList;
		List<RingGameInfoObjects.RemoveRingInfo> removeRingList = ringBackStep.RemoveRingInfoList;

		// 没有移动过的环就销毁吧，否则会遗留在里，3个换放一个单独的
		if (bornRingList.Count == 3) {
			foreach (var ring in bornRingList) {
				DestroyRing(ring, null);
			}

			bornRingList = new List<GameObject>();
		}

		// Cleared rings are rebuilt first, placed in their anchors at full scale.
		for (int i = 0; i < removeRingList.Count; i++) {
			RingGameInfoObjects.RemoveRingInfo info = removeRingList[i];
			Color color = info._color;
			int anchorIndex = info.AnchorIndex;

			// 创建环的时候要考虑anchor的大小
			GameObject anchor = anchorList[anchorIndex];

			GameObject ring = InitationRing(info.ringtype, color, anchor.transform.position, anchor.transform.position, true, anchor.transform, false);

			ring.GetComponent<SpriteRenderer>().sortingOrder = anchor.GetComponent<SpriteRenderer>().sortingOrder;

			ring.GetComponent<RingsController>().Place = true;
			ring.transform.localScale = Vector3.one;
		}

		for (int i = 0; i < putRingList.Count; i++) {
			RingGameInfoObjects.PutRingInfo info = putRingList[i];
			int anchorIndex = info.AnchorIndex;

			Color color = info._color;
			bool haveChild = info.HaveChild;
			Vector3 oriPos = info.OriPos;

			// The dropped ring is then rebuilt at its spawn origin, and its copy on the anchor is
			// found by size and destroyed. Because restoration came first, a drop that was cleared
			// straight away is re-created on the anchor and then removed here, leaving the anchor
			// as it was before the drop.
			GameObject ring = InitationRing(info.ringtype, color, oriPos, oriPos, true, OutermostObject.transform, false);

			// 情况3，其实不用判断id相同还要判断是否为child，temp
			GameObject sameIdRingType = GetRingByRingTypeAndAnchorIndex(info.ringtype, anchorIndex);

			if (sameIdRingType != null) {
				DestroyRing(sameIdRingType, null);
			}

			// A double is rebuilt with its child nested again, and the child's placed copy is
			// looked up the same way.
			if (haveChild) {
				Color childColor = info.ChildColor;
				InitationRing(info.childRingtype, childColor, oriPos, oriPos, false, ring.transform, true);

				GameObject sameIdChildRingType = GetRingByRingTypeAndAnchorIndex(info.childRingtype, anchorIndex);

				if (sameIdRingType != null) {
					DestroyRing(sameIdChildRingType, null);
				}
			}

			bornRingList.Add(ring);
		}

		// Pops the step and refreshes the prop colour for the restored board.
		ringBackStepList.RemoveAt(ringBackStepList.Count - 1);

		ChangeSameColorProp();
	}

	/// <summary>
	/// Starts snow particles and a 3 s overlay fade-in, then TimeFreezeTimer, which holds the bar.
	/// </summary>
	public void TimeFreezePropOption() {
		MusicController.PlaySoundByName("rings_timeFreeze");
		frezzSnowParticle.SetActive(true);
		frezzSnowParticle.GetComponent<ParticleSystem>().Play();
		timeFreezeBg.SetActive(true);
		timeFreezeBg.GetComponent<Image>().color = new Color(255, 255, 255, 0);
		timeFreezeBg.GetComponent<Image>().DOFade(1f, 3.0f);
		StartCoroutine(TimeFreezeTimer());
	}
	public void TimeFreezePropClick() {
		// Needs a running bar and no freeze already in progress.
		if (timeBgTween == null || TimeFreeze)
			return;

		MusicController.PlaySoundByName("button");

		// The tutorial use is free and marks the prop as learned.
		if (learnTimeFreezeProp) {
			ChangeBannerShow();
			learnTimeFreezeProp = false;
			TimeFreezePropOption();
			ApplicationRingModel.LearnTimeFreezeProp = true;
			pause = false;
			LogController.GamePropTutorialEnd(LogModel.Instance.propName.freeze);
		} else {
			// Too few stars opens the store with nothing spent.
			if (ApplicationModel.StarNum - ApplicationRingModel.TimeFreezePropCostStar < 0) {
				LogController.GamePropClick(ApplicationRingModel.TimeFreezePropCostStar, LogModel.Instance.propName.freeze, false);
				OpenStore();
				return;
			}
			
		LogController.GamePropClick(ApplicationRingModel.TimeFreezePropCostStar, LogModel.Instance.propName.freeze, true);
		LogController.PropConsumeStarEvent(LogModel.Instance.propName.freeze, ApplicationRingModel.TimeFreezePropCostStar, GameFinalData.RingsSceneName);
			ApplicationModel.StarNum -= ApplicationRingModel.TimeFreezePropCostStar;
			ApplicationRingModel.TimeFreezePropUseTime++;

			TimeFreezePropOption();
		}
	}

	private bool TimeFreeze = false; // 时间冻结

	/// <summary>
	/// Kills the bar tween for RingsFinalData.TimeFreeZeDuration seconds. The bar keeps its
	/// position, although ChangeTimeBgTween may still move it while frozen.
	/// </summary>
	IEnumerator TimeFreezeTimer() {
		TimeFreeze = true;
		if (timeBgTween != null) {
			timeBgTween.Pause<Tween>();
			timeBgTween.Kill();
			timeBgTween = null;
		}

		yield return new WaitForSeconds(RingsFinalData.TimeFreeZeDuration);
		// Restarts only if nothing else started the bar in the meantime. It runs over the
		// remaining height, with the score tier's time scaled by that share: with GameBgHeight 10
		// and the bar at -4, it moves 6 units in 0.6 of the tier time.
		if (timeBgTween == null) {
			float moveHeight = GameBgHeight + TimeBg.transform.position.y;
			StartTimeBgTween(moveHeight, GetReurrectionTimeBgTweenFullTimeScale() * (moveHeight / GameBgHeight));
		}
		TimeFreeze = false;
		frezzSnowParticle.GetComponent<ParticleSystem>().Pause();
		frezzSnowParticle.SetActive(false);
		timeFreezeBg.SetActive(false);
	}

	// 通过传入ringType和anchorIndex获取指定的环
	private GameObject GetRingByRingTypeAndAnchorIndex(RingsController.RingType ringtype, int anchorIndex) {
		// Returns the first child of that size on the anchor, or null. CheckAnchorHaveSameRing
		// keeps drops from adding a second ring of a size.
		GameObject anchor = anchorList[anchorIndex];
		int childCount = anchor.transform.childCount;
		if (childCount == 0) {
			return null;
		}
		for (int i = 0; i < childCount; i++) {
			GameObject ring = anchor.transform.GetChild(i).gameObject;
			if (ring.GetComponent<RingsController>().ringtype == ringtype) {
				return ring;
			}
		}
		return null;
	}

	// 获取anchor的子环
	private List<GameObject> GetAnchorChildRing(GameObject anchor) {
		// Direct children in sibling order; the position in this list is the AnchorChidIdx that
		// the clears use.
		List<GameObject> ringList = new List<GameObject>();
		int count = anchor.transform.childCount;
		for (int i = 0; i < count; i++) {
			ringList.Add(anchor.transform.GetChild(i).gameObject);
		}
		return ringList;
	}

	private List<GameObject> GetAnchorChildRingByAnchorIndex(int anchorIndex) {
		GameObject anchor = anchorList[anchorIndex];
		return GetAnchorChildRing(anchor);
	}

	// 消除道具的获取当前存在的circle颜色集合
	private List<Color> GetExistColor() {
		// Distinct colours of all rings on anchors, read from RingsController.color; the list is
		// empty when the board is empty.
		List<Color> ColorList = new List<Color>();

		for (int i = 0; i < anchorList.Count; i++) {
			List<GameObject> ringList = GetAnchorChildRingByAnchorIndex(i);
			if (ringList.Count != 0) {
				for (int j = 0; j < ringList.Count; j++) {
					GameObject ring = ringList[j];
					Color ringColor = ring.GetComponent<RingsController>().color;
					if (!ColorList.Contains(ringColor))
						ColorList.Add(ringColor);
				}
			}
		}

		return ColorList;
	}

	// 获取当前消除的环
	private List<DetoryRingInfo> GetCurrRemoveRing(List<GameObject> ringList, int anchorIndex) {
		// Only a full anchor can clear on its own. Its three rings must share a SpriteRenderer
		// colour, compared pairwise in order; otherwise the list is empty, never null.
		List<DetoryRingInfo> removeRingList = new List<DetoryRingInfo>();

		// 当单个anchor有3个环的时候，判断这3个是否能消除
		if (ringList.Count == 3) {
			bool isSafe = true;
			for (int i = 0; i < ringList.Count; i++) {
				GameObject go = ringList[i];

				if (i + 1 < ringList.Count) {
					GameObject nextGo = ringList[i + 1];
					if (go.GetComponent<SpriteRenderer>().color != nextGo.GetComponent<SpriteRenderer>().color) {
						isSafe = false;
						break;
					}
				} else {
					break;
				}
			}

			if (isSafe) {
				for (int i = 0; i < ringList.Count; i++) {
					removeRingList.Add(new DetoryRingInfo(ringList[i], anchorIndex, i));
				}
			}
		}

		return removeRingList;
	}

	/// <summary>
	/// 寻找某个anchor环的空缺的anchor都有哪些，组成【2】的每个数组是如何表示该环如何销毁
	/// </summary>
	/// <param name="anchorIndex"></param>
	/// <returns></returns>
	private List<int[]> SetSamLineAnchorIdxAndDestoryType(int anchorIndex) {
		// Each entry is {other anchor, other anchor, line type} for a line of three through
		// anchorIndex. Types 1 to 3 are rows, 4 to 6 are columns, 7 is the 0-4-8 diagonal and 8 is
		// the 2-4-6 diagonal. Corners lie on three lines, the centre on four and edges on two; any
		// other index gets an empty list.
		List<int[]> anchorIdxList = new List<int[]>();

		if (anchorIndex == 0) {
			anchorIdxList.Add(new int[] { 1, 2, 1 });
			anchorIdxList.Add(new int[] { 3, 6, 4 });
			anchorIdxList.Add(new int[] { 4, 8, 7 });
		} else if (anchorIndex == 1) {
			anchorIdxList.Add(new int[] { 0, 2, 1 });
			anchorIdxList.Add(new int[] { 4, 7, 5 });
		} else if (anchorIndex == 2) {
			anchorIdxList.Add(new int[] { 0, 1, 1 });
			anchorIdxList.Add(new int[] { 5, 8, 6 });
			anchorIdxList.Add(new int[] { 4, 6, 8 });
		} else if (anchorIndex == 3) {
			anchorIdxList.Add(new int[] { 0, 6, 4 });
			anchorIdxList.Add(new int[] { 4, 5, 2 });
		} else if (anchorIndex == 4) {
			anchorIdxList.Add(new int[] { 3, 5, 2 });
			anchorIdxList.Add(new int[] { 1, 7, 5 });
			anchorIdxList.Add(new int[] { 2, 6, 8 });
			anchorIdxList.Add(new int[] { 0, 8, 7 });
		} else if (anchorIndex == 5) {
			anchorIdxList.Add(new int[] { 2, 8, 6 });
			anchorIdxList.Add(new int[] { 3, 4, 2 });
		} else if (anchorIndex == 6) {
			anchorIdxList.Add(new int[] { 0, 3, 4 });
			anchorIdxList.Add(new int[] { 7, 8, 3 });
			anchorIdxList.Add(new int[] { 2, 4, 8 });
		} else if (anchorIndex == 7) {
			anchorIdxList.Add(new int[] { 1, 4, 5 });
			anchorIdxList.Add(new int[] { 6, 8, 3 });
		} else if (anchorIndex == 8) {
			anchorIdxList.Add(new int[] { 2, 5, 6 });
			anchorIdxList.Add(new int[] { 6, 7, 3 });
			anchorIdxList.Add(new int[] { 0, 4, 7 });
		}

		return anchorIdxList;
	}

	/// <summary>
	/// 通过传入的数组去但前anchor数组的环数组中看看这三个数组中是不是有相同的环，如果有就消除掉
	/// </summary>
	/// <param name="ringList"></param>
	/// <param name="anchorIndex"></param>
	/// <param name="ringListOne"></param>
	/// <param name="anchorIndexOne"></param>
	/// <param name="ringListTwo"></param>
	/// <param name="anchorIndexTwo"></param>
	private List<DetoryRingInfo> GetRemoveRingList(List<GameObject> ringList, int anchorIndex, List<GameObject> ringListOne,
		int anchorIndexOne, List<GameObject> ringListTwo, int anchorIndexTwo) {
		// For each ring on the dropped anchor, gathers every same-coloured ring on both other
		// anchors. The group counts only if each other anchor has at least one match; for example,
		// red on the dropped anchor, two reds on the first and one red on the second clears four
		// rings.
		List<DetoryRingInfo> removeRingList = new List<DetoryRingInfo>();
		for (int i = 0; i < ringList.Count; i++) {
			List<DetoryRingInfo> infoList = new List<DetoryRingInfo>();
			GameObject ring = ringList[i];
			Color ringCol = ring.GetComponent<SpriteRenderer>().color;
			for (int j = 0; j < ringListOne.Count; j++) {
				if (ringCol == ringListOne[j].GetComponent<SpriteRenderer>().color) {
					infoList.Add(new DetoryRingInfo(ringListOne[j], anchorIndexOne, j));
				}
			}

			// 在第一个数组中查找有没有相同的颜色
			if (infoList.Count != 0) {
				int count = infoList.Count;
				for (int k = 0; k < ringListTwo.Count; k++) {
					if (ringCol == ringListTwo[k].GetComponent<SpriteRenderer>().color) {
						infoList.Add(new DetoryRingInfo(ringListTwo[k], anchorIndexTwo, k));
					}
				}

				// 第二个数组有把第一个数组集合叠加消除
				if (infoList.Count > count) {
					infoList.Add(new DetoryRingInfo(ring, anchorIndex, i));
					removeRingList.AddRange(infoList);
				} else {
					// 第二个数组中没有增加进去，清除，则不消除第一个数组的那些数据
				}
			} else {
				// 第一个数组中没有相同色环，则不消除，也不会带来第二个数组的相关消除
			}
		}

		return removeRingList;
	}

	private List<DetoryRingInfo> AddDestoryRingAndAddDestoryType(int anchorIndex, List<GameObject> ringList,
		List<DetoryRingInfo> destoryRingList, List<int[]> anchorIdxList, List<DestoryTypeInfo> destoryTypeList) {

		// 查找该anchor是如何销毁的
		for (int i = 0; i < anchorIdxList.Count; i++) {
			int[] idx = anchorIdxList[i];

			List<GameObject> ringListOne = GetAnchorChildRingByAnchorIndex(idx[0]);
			List<GameObject> ringListTwo = GetAnchorChildRingByAnchorIndex(idx[1]);

			// 获取该anchor将要销毁的所有环
			List<DetoryRingInfo> infoList = GetRemoveRingList(ringList, anchorIndex, ringListOne, idx[0], ringListTwo, idx[1]);

			if (infoList.Count != 0) {
				destoryRingList = destoryRingList.Union(infoList).ToList<DetoryRingInfo>();
				destoryTypeList.Add(new DestoryTypeInfo(idx[2], infoList[0].Ring.GetComponent<SpriteRenderer>().color));
			}
		}

		return destoryRingList;
	}

	/// <summary>
	/// Timed mode only: the bar is lifted by TimeBgReBoundPosition, capped at full (y 0), and then
	/// rerun over what remains.
	/// </summary>
	public void ChangeTimeBgTween() {
		if (ApplicationRingModel.CurrentModel == RingsFinalData.ModelTimeName) {
			if (timeBgTween != null) {
				timeBgTween.Pause<Tween>();
				timeBgTween.Kill();
				timeBgTween = null;
			}

			float reBackHeight = TimeBgReBoundPosition();

			if (TimeBg.transform.position.y + reBackHeight > 0) {
				TimeBg.transform.position = new Vector3(TimeBg.transform.position.x, 0, TimeBg.transform.position.z);
			} else {
				TimeBg.transform.position = new Vector3(TimeBg.transform.position.x, TimeBg.transform.position.y + reBackHeight, TimeBg.transform.position.z);
			}

			float moveHeight = GameBgHeight + TimeBg.transform.position.y;

			// A newly crossed score threshold sets the speed tier; otherwise the tier comes
			// straight from the score. Either way it is scaled by the remaining share:
			// GameBgHeight 10, the bar at -5 rebounding 1 unit to -4, and score 20 give 6 units in
			// 0.6 of the base time.
			float timeScale = GetTimeBgTweenFullTimeScaleByCurrentScore();
			if (timeScale != -1) {
				TimeBgTweenTimeScale = timeScale * (moveHeight / GameBgHeight);
			} else {
				TimeBgTweenTimeScale = GetReurrectionTimeBgTweenFullTimeScale() * (moveHeight / GameBgHeight);
			}

			// 用时间冻结道具，会冻结计时
			if (TimeFreeze == false)
				StartTimeBgTween(moveHeight, TimeBgTweenTimeScale);
		}
	}

	/// <summary>
	/// In the tutorial the score is added directly, with no animation and no bar change. Otherwise
	/// a pooled FlyScore flies from the anchor toward scoreRect, and the bar is pushed back once
	/// per scoring drop.
	/// </summary>
	private void FlyScore(int addScore, Vector3 pos) {
		// 新手教学
		if (isLearn == true) {
			ApplicationModel.Score += addScore;
			return;
		}

		GameObject go = flyScorePool.GetPooledObject();
		go.SetActive(true);
		go.GetComponent<FlyScore>().Option(pos, addScore, scoreRect.GetComponent<RectTransform>().position);
		ChangeTimeBgTween();
	}

	/// <summary>
	/// Runs the clears after a drop on anchorIndex and returns what was cleared, for the undo step.
	/// </summary>
	private List<RingGameInfoObjects.RemoveRingInfo> RemoveRings(int anchorIndex) {
		List<RingGameInfoObjects.RemoveRingInfo> removedRing = new List<RingGameInfoObjects.RemoveRingInfo>();
		List<DestoryTypeInfo> destoryTypeList = new List<DestoryTypeInfo>();

		List<GameObject> ringList = GetAnchorChildRingByAnchorIndex(anchorIndex);

		// 察看此种类型anchor下有没有可以消除的环
		List<DetoryRingInfo> destoryRingList = GetCurrRemoveRing(ringList, anchorIndex);

		bool isDestorySingleAnchor = false;

		// A full single-anchor clear counts as type 9, which has no line effect.
		if (destoryRingList != null && destoryRingList.Count == 3) {
			isDestorySingleAnchor = true;
			destoryTypeList.Add(new DestoryTypeInfo(9, destoryRingList[0].Ring.GetComponent<SpriteRenderer>().color));
		}

		// 查找这个环的anchor都移动到大3区里面的1区或者2区的。
		List<int[]> anchorIdxList = SetSamLineAnchorIdxAndDestoryType(anchorIndex);

		destoryRingList = AddDestoryRingAndAddDestoryType(anchorIndex, ringList, destoryRingList, anchorIdxList, destoryTypeList);

		// 消除得分
		int addScore = destoryRingList.Count * con_removeTypes;

		// The score is the number of cleared rings times the multiplier from before this drop, so
		// multiplier 2 and a line of four rings give 8. FlyScore's bar rebound also sees the old
		// multiplier, and currentScore feeds the bar tiers.
		if (addScore > 0) {
			currentScore += addScore;
			FlyScore(addScore, anchorList[anchorIndex].transform.position);
		}

		int destoryRingCount = 0;
		// If nothing cleared, the multiplier resets to 1 and the game-over and spawn check runs at
		// once.
		if (destoryRingList.Count == 0) {
			con_removeTypes = 1;
			MultipleText.GetComponent<RingMultipleController>().ChangeText(con_removeTypes);
			CheckGameOverAndBornRing();
			return removedRing;
		}

		// Each line or single-anchor clear in this drop raises the multiplier by one, so a drop
		// that clears two lines after a multiplier of 1 leaves it at 3.
		if (destoryTypeList.Count == 0) {
			con_removeTypes = 1;
		} else {
			con_removeTypes += destoryTypeList.Count;
		}

		MultipleText.GetComponent<RingMultipleController>().ChangeText(con_removeTypes);

		if (isDestorySingleAnchor) {
			MusicController.PlaySoundByName("rings_removeRingSingleAnchor");
		} else {
			MusicController.PlaySoundByName("rings_removeRing");
		}

		PopWindowComRemove(destoryTypeList, con_removeTypes);

		// Each ring gets a particle, an undo record and a destroy. The counter runs the game-over
		// and spawn check only when the last destroy callback fires, so the next batch waits for
		// every animation.
		for (int i = 0; i < destoryRingList.Count; i++) {
			DetoryRingInfo info = destoryRingList[i];
			GameObject ring = info.Ring;
			var rc = ring.GetComponent<RingsController>();

			int idx = info.AnchorIdx;

			Color color = rc.color;

			PlayRemoveRingParticle(anchorList[idx].transform.position, color);

			removedRing.Add(new RingGameInfoObjects.RemoveRingInfo(color, idx, rc.ringtype));

			ring.transform.parent = OutermostObject.transform;

			DestroyRing(ring, () => {
				destoryRingCount++;
				if (destoryRingCount == destoryRingList.Count) {
					CheckGameOverAndBornRing();
					return;
				}
			});
		}

		for (int i = 0; i < destoryTypeList.Count; i++) {
			int Type = destoryTypeList[i].Type;
			CreateAnPlayRemoveAniByDestoryType(Type, destoryTypeList[i]._color);
		}
		// Stage progress is counted in clear types and is skipped in the tutorial.
		if (isLearn == false) {
			stageController.ChangeCurrentStep(destoryTypeList.Count);
		}
		return removedRing;
	}

	public void PlayRemoveRingParticle(Vector3 position, Color _color) {
		GameObject go = removeRingParticlePool.GetPooledObject();
		go.SetActive(true);
		go.GetComponent<RemoveRingParticle>().Option(position, _color);
	}

	// 文本提示内容
	private void PopWindowComRemove(List<DestoryTypeInfo> destoryTypeList, int con_removeTypes) {
		// Shows nothing for a plain first clear. It shows the single-anchor text when that is the
		// only clear type, and otherwise the text for the multiplier, from 2 to 8 or above 8.
		bool isSingleAnchorRemove = false;
		if (destoryTypeList.Count == 1 && destoryTypeList[0].Type == 9) {
			isSingleAnchorRemove = true;
		}

		if (con_removeTypes < 2 && !isSingleAnchorRemove) {
			return;
		}

		popWindowText.SetActive(true);
		popWindowText.transform.localScale = Vector3.zero;
		Text popWindowTextCom = popWindowText.GetComponent<Text>();
		if (isSingleAnchorRemove)
			popWindowTextCom.text = RingsFinalData.PopWindowSingleRemve;
		else if (con_removeTypes == 2) {
			popWindowTextCom.text = RingsFinalData.PopWindowConRemve2;
		} else if (con_removeTypes == 3) {
			popWindowTextCom.text = RingsFinalData.PopWindowConRemve3;
		} else if (con_removeTypes == 4) {
			popWindowTextCom.text = RingsFinalData.PopWindowConRemve4;
		} else if (con_removeTypes == 5) {
			popWindowTextCom.text = RingsFinalData.PopWindowConRemve5;
		} else if (con_removeTypes == 6) {
			popWindowTextCom.text = RingsFinalData.PopWindowConRemve6;
		} else if (con_removeTypes == 7) {
			popWindowTextCom.text = RingsFinalData.PopWindowConRemve7;
		} else if (con_removeTypes == 8) {
			popWindowTextCom.text = RingsFinalData.PopWindowConRemve8;
		} else if (con_removeTypes > 8) {
			popWindowTextCom.text = RingsFinalData.PopWindowMoreEightRemve;
		}
		// A running popup is restarted, including its delay, so the new text replays. Otherwise a
		// sequence of about 1.59 s scales the text in, holds it and scales it out, then hides it
		// and clears PopWindowSeq.
		if (PopWindowSeq != null) {
			PopWindowSeq.Restart(true, -1);
		} else {
			PopWindowSeq = DOTween.Sequence();
			PopWindowSeq.AppendInterval(0.231f)
			.Append(popWindowText.transform.DOScale(1.3f, 0.234f))
			.AppendInterval(0.033f)
			.Append(popWindowText.transform.DOScale(1.0f, 0.198f))
			.AppendInterval(0.4f)
			.Append(popWindowText.transform.DOScale(1.3f, 0.198f))
			.Append(popWindowText.transform.DOScale(0f, 0.297f))
			.OnComplete(() => {
				PopWindowSeq = null;
				popWindowText.SetActive(false);
			});
		}
	}

	// 依据时间类型跟消除动画类型创建
	private void CreateRemoveAniAndPlay(GameObject anchor, Color color, float rotateNum) {
		// Line effect centred on the middle anchor of the cleared line and rotated by rotateNum
		// degrees.
		GameObject go = removeRingLinePool.GetPooledObject();
		go.SetActive(true);
		go.GetComponent<RemoveRingLine>().Option(anchor.transform.position, color, rotateNum);
	}

	public void CreateAnPlayRemoveAniByDestoryType(int destoryType, Color color) {
		// Rows centre on anchors 1, 4 and 7 at 0 degrees, columns on 3, 4 and 5 at 90, and
		// diagonals on 4 at -45 and 45; type 9 and any other value draw nothing.
		switch (destoryType) {
			case 1:
				CreateRemoveAniAndPlay(anchorList[1], color, 0);
				break;
			case 2:
				CreateRemoveAniAndPlay(anchorList[4], color, 0);
				break;
			case 3:
				CreateRemoveAniAndPlay(anchorList[7], color, 0);
				break;
			case 4:
				CreateRemoveAniAndPlay(anchorList[3], color, 90);
				break;
			case 5:
				CreateRemoveAniAndPlay(anchorList[4], color, 90);
				break;
			case 6:
				CreateRemoveAniAndPlay(anchorList[5], color, 90);
				break;
				// 0,4,8
			case 7:
				CreateRemoveAniAndPlay(anchorList[4], color, -45);
				break;
				// 6,4,2
			case 8:
				CreateRemoveAniAndPlay(anchorList[4], color, 45);
				break;


		}

	}

	// 改变换消道具中的颜色和透明度
	private void ChangeSameColorProp() {
		// Keeps the prop's colour on one that is present on the board.
		List<Color> colorList = GetExistColor();

		// 没有环的情况下，将换消图标刷成白色，不可点击
		if (colorList.Count == 0) {
			// On an empty board the icon gets an all-255 colour; presses then only rerun this
			// method, because SameColorPropClick finds no ring of that colour.
			Color color = new Color(255, 255, 255, 255);
			sameColorProp.GetComponent<RingSameColorController>().color = color;
			sameColorPropIcon.GetComponent<Image>().color = color;
			return;
		} else {
			Color color = colorList[UnityEngine.Random.Range(0, colorList.Count)];

			// 重置该换消道具的颜色
			if (step % RingsFinalData.SameColorDesPropChangeIntervalColorIntervalStep == 0) {
				sameColorProp.GetComponent<RingSameColorController>().color = color;
				sameColorPropIcon.GetComponent<Image>().color = color;
			} else {
				// 判断该换消道具的颜色是否还存在
				Color nerColor = sameColorProp.GetComponent<RingSameColorController>().color;

				if (!colorList.Contains(nerColor)) {
					sameColorProp.GetComponent<RingSameColorController>().color = color;
					sameColorPropIcon.GetComponent<Image>().color = color;
				}
			}
		}
	}

	// 判断某个anchor是否拥有相同的环
	public bool CheckAnchorHaveSameRing(RingsController ringsController, RingsController childRingsController, GameObject anchor) {
		// True when the anchor already holds a ring of the dropped ring's size or of its nested
		// child's size, which forbids the drop.
		int count = anchor.transform.childCount;
		for (int i = 0; i < count; i++) {
			GameObject child = anchor.transform.GetChild(i).gameObject;
			RingsController childType = child.GetComponent<RingsController>();
			RingsController.RingType ringType = childType.ringtype;
			if (ringType == ringsController.ringtype) {
				return true;
			}
			if (childRingsController != null && ringType == childRingsController.ringtype) {
				return true;
			}
		}
		return false;
	}

	// 检测第一个环是否在某个anchor中
	private bool CheckOverlapWithAnchor(GameObject ring) {
		// oriPos is the spawn origin saved into the undo record; the undo list is created on the
		// first drop.
		RingsController ringRc = ring.GetComponent<RingsController>();
		Vector3 oriPos = ringRc.oriPoSition;
		if (ringBackStepList == null) {
			ringBackStepList = new List<RingGameInfoObjects.RingBackStep>();
		}

		// Anchors are tried in index order, and the first whose collider bounds overlap the ring's
		// bounds decides. A rejection there returns false without trying later anchors.
		for (int i = 0; i < anchorList.Count; i++) {
			GameObject anchor = anchorList[i];
			if (anchor.transform.GetComponent<CircleCollider2D>().bounds.Intersects(ring.transform.GetComponent<CircleCollider2D>().bounds)) {
				// 教学关只能放到特殊的位置
				if (isLearn == true && learnStep < 4 && ring.GetComponent<RingsController>().learnAnchorIndex != i) {
					return false;
				}

				// 同一个环里面的三个数据，最后更新最佳三连对，存储下来，如果第二次的时候余留环数据为0要游戏结束
				// 看三个环可不可以放进去,依据当前先检测小环的情况
				RingsController ringRingType = ring.GetComponent<RingsController>();

				RingsController ringChildType = null;
				GameObject ringChild = null;



				int childCount = ring.transform.childCount;

				// A double's child is its first transform child, and it stays nested until the
				// move tween ends.
				if (childCount > 0) {
					ringChild = ring.transform.GetChild(0).gameObject;
					ringChildType = ringChild.GetComponent<RingsController>();
				}

				if (CheckAnchorHaveSameRing(ringRingType, ringChildType, anchor)) {
					// 无法放进去的情况
					return false;
				}

				// 可以放进去
				// 清理生成数据
				bornRingList.Remove(ring);

				// 对放之前的状态进行处理
				RingGameInfoObjects.RingBackStep ringBackStep = new RingGameInfoObjects.RingBackStep();

				// Undo record of this drop: OriVector is the drop point, and PutRingInfo stores
				// the spawn origin, colours and sizes, including the child's when there is one.
				ringBackStep.OriVector = ring.transform.position;

				List<RingGameInfoObjects.PutRingInfo> putRingList = new List<RingGameInfoObjects.PutRingInfo>();

				ringRc.Place = true;
				ring.GetComponent<SpriteRenderer>().sortingOrder = anchor.GetComponent<SpriteRenderer>().sortingOrder;

				ringBackStep.PutRingInfoList = putRingList;

				ring.transform.parent = anchor.transform;
				if (ringChild != null) {
					putRingList.Add(new RingGameInfoObjects.PutRingInfo(ringRc.color, i, true, oriPos, ringChildType.color, ringRc.ringtype, ringChildType.ringtype));
				} else {
					putRingList.Add(new RingGameInfoObjects.PutRingInfo(ringRc.color, i, false, oriPos, ringRc.ringtype));
				}
				// step has not been incremented yet, so the alternate sound plays on drops 1, 4, 7
				// and so on.
				if (step % 3 == 0) {
					MusicController.PlaySoundByName("rings_ringPut2");
				} else {
					MusicController.PlaySoundByName("rings_ringPut");
				}

				// After a 0.1 s move to the anchor centre the clear check runs. The lambda
				// captures i, which keeps the matched index because the method returns right
				// after.
				ring.transform.DOMove(anchor.transform.position, 0.1f).SetEase(Ease.OutQuart).OnComplete(() => {
					// 回调，回调小环嵌入之后的检测，这样做是为了做动画
					CheckCanRemoveAnchorRing(anchor, ringChild, ringBackStep, i);
				});



				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Counts the drop in step, frees a nested child into the anchor as an independent placed ring,
	/// runs the clears, and then pushes the undo step with whatever was cleared.
	/// </summary>
	public void CheckCanRemoveAnchorRing(GameObject anchor, GameObject ringChild, RingGameInfoObjects.RingBackStep ringBackStep, int index) {

		// 本次拖拽数据检测
		// 是否游戏开始
		step++;
		// In timed mode, the bar starts on the first placement rather than when the scene loads.
		// After the tutorial, whose first placement started it, it runs on.
		if (step == 1 && timeBgTween == null && ApplicationRingModel.CurrentModel == RingsFinalData.ModelTimeName) {
			StartTimeBgTween(GameBgHeight, TimeBgTweenTimeScale);
		}

		// The child becomes a sibling of its former parent, so each size can later clear on its
		// own.
		if (ringChild != null) {
			ringChild.GetComponent<SpriteRenderer>().sortingOrder = anchor.GetComponent<SpriteRenderer>().sortingOrder;
			ringChild.GetComponent<RingsController>().Place = true;
			ringChild.GetComponent<RingsController>().ChildRing = false;
			ringChild.transform.parent = anchor.transform;
		}

		// 放下之后就查找是否能消除，能消除就消除,同时进行存储
		List<RingGameInfoObjects.RemoveRingInfo> removeRingList = RemoveRings(index);

		// When nothing cleared, RemoveRings may already have spawned a batch or ended the round
		// before this step is pushed.
		ringBackStep.RemoveRingInfoList = removeRingList;

		ringBackStepList.Add(ringBackStep);

		ChangeSameColorProp();
	}

	/// <summary>
	/// Runs the base handling, then starts initialisation once the interstitial closes.
	/// </summary>
	public override void InterAdClose(object sender, EventArgs args) {
		base.InterAdClose(sender, args);
		StartCoroutine(WaitInitGame());
	}

	public override void OnEnable() {
		base.OnEnable();
		// The score resets on every enable.
		ApplicationModel.Score = 0;
		LogController.InstantiateLogAndAdObject();

		sameColorClick = false;
		OnEnableFunc();
		// When ShowInter returns false, initialisation starts here; otherwise InterAdClose starts
		// it.
		if (!ShowInter(ApplicationModel.RingsPlayTime)) {
			StartCoroutine(WaitInitGame());
		}
	}

	/// <summary>
	/// Game-over entry, reached when no type fits, when no batch ring fits, or when the bar runs
	/// out. It pauses, stops the bar and silences its watchers, hides the tutorial finger, and
	/// shows the Resurrection panel after 0.5 s.
	/// </summary>
	private void ResurrectionFunc() {
		ApplicationModel.addStar = 0;
		pause = true;
		HideBanner();
		if (learnTimeFreezeProp == true){
			learnTimeFreezeProp = false;
		}

		if (timeBgTween != null) {
			timeBgTween.Pause<Tween>();
			timeBgTween.Kill();
			timeBgTween = null;
			ApplicationRingModel.RingsTimeModelPauseWaring = true;
		}
		learnPanel.GetComponent<LearnPannelController>().learnFingerLittle.SetActive(false);
		learnPanel.GetComponent<LearnPannelController>().fingerlittleunable = true;
		Sequence seq = DOTween.Sequence();
		seq.AppendInterval(0.5f).OnComplete(() => {
			Resurrection.SetActive(true);
		});
	}

	/// <summary>
	/// The gameover flag makes this run once per game over. Rings receive 0, 8 or 16 depending on
	/// which group of three anchors they sit in, and the panel appears after 1.485 s.
	/// </summary>
	public override void GameOverAnimation() {
		if (gameover)
			return;

		gameover = true;
		// 9个anchor,从上到下每3个一组，
		for (int i = 0; i < anchorList.Count; i++) {
			Transform tr = anchorList[i].transform;
			for (int j = 0; j < tr.childCount; j++) {
				GameObject go = tr.GetChild(j).gameObject;
				RingsController rc = go.GetComponent<RingsController>();
				if (i < 3) {
					rc.GameOverAni(0);
				} else if (i < 6) {
					rc.GameOverAni(8);
				} else {
					rc.GameOverAni(16);
				}
			}
		}

		Sequence seq = DOTween.Sequence();
		seq.AppendInterval(1.485f).OnComplete(() => {
			gameoverPanel.SetActive(true);
		});
	}

	// 获取场上所有环
	private List<GameObject> GetAllAnchorsRing() {
		List<GameObject> allRings = new List<GameObject>();
		for (int i = 0; i < anchorList.Count; i++) {
			allRings = allRings.Concat(GetAnchorChildRing(anchorList[i])).ToList();
		}
		return allRings;
	}

	/// <summary>
	/// Replays the entry animation, and after 0.4 s clears gameover and frees space on the board.
	/// </summary>
	public override void ResurrectionBackGame() {
		// 回到游戏之前的状态
		Sequence seq = DOTween.Sequence();
		gameInAniController.GameInAni(seq);

		Sequence so = DOTween.Sequence();
		so.AppendInterval(0.4f).OnComplete(() => {
			gameover = false;
			ResurrectionRemoveRing();
		});

	}

	public void ResurrectionRemoveRing() {
		pause = false;
		ChangeBannerShow();
		// 销毁所有当前批次出现的环
		for (int i = 0; i < bornRingList.Count; i++)
			DestroyRing(bornRingList[i], null);

		// 获取场上所有环
		List<GameObject> allRings = GetAllAnchorsRing();

		// 首先清理回退数据
		ringBackStepList = new List<RingGameInfoObjects.RingBackStep>();

		// 计算anchor的个数3*n
		int totalLitterRingCount = anchorList.Count * 3;

		// The undo list was just cleared, so rollback cannot reach past a resurrection. The board
		// has anchorList.Count * 3 slots. Endless mode removes a fixed number of rings, while
		// timed mode removes only enough to leave that number free: 10 with 20 of 27 slots filled
		// removes 3, and a zero or negative count removes none.
		int destoryRingCount;
		string csModle = ApplicationRingModel.CurrentModel;
		if (csModle == RingsFinalData.ModelEndlessName) {
			destoryRingCount = RingsFinalData.ResurrentDestoryRingNum;
		} else {
			destoryRingCount = RingsFinalData.ResurrentDestoryRingNum - (totalLitterRingCount - allRings.Count);
			ResurrectionChangeTimeBgTween();
		}

		List<GameObject> destoryRings = new List<GameObject>();

		for (int i = 0; i < destoryRingCount; i++) {
			if (allRings.Count <= 0)
				break;

			int index = UnityEngine.Random.Range(0, allRings.Count);
			GameObject ring = allRings[index];
			// Reparented at once, so board counts drop before the coroutine animates the rings.
			ring.transform.parent = OutermostObject.transform;

			destoryRings.Add(ring);
			allRings.RemoveAt(index);
		}

		StartCoroutine(ResurrectionRemoveRingCor(destoryRings));
	}

	/// <summary>
	/// Plays particles and destroys the rings, waiting 0.5 s when any ring went. It then re-enables
	/// the timed-mode watchers and spawns a fresh batch from the types that now fit.
	/// </summary>
	IEnumerator ResurrectionRemoveRingCor(List<GameObject> ringList) {
		if (ringList.Count > 0) {
			// 移除环；
			for (int i = 0; i < ringList.Count; i++) {
				GameObject ring = ringList[i];
				var rc = ring.GetComponent<RingsController>();
				PlayRemoveRingParticle(ring.transform.position, rc.color);
				DestroyRing(ring, null);
			}

			MusicController.PlaySoundByName("rings_removeRing");

			yield return new WaitForSeconds(0.5f);
		}


		
		ApplicationRingModel.RingsTimeModelPauseWaring = false;
		bornRingList = new List<GameObject>();
		// 获取剩下的环的种类
		SpawRings(GetAllRingTypes());
	}

	// 复活改变时间条
	private void ResurrectionChangeTimeBgTween() {
		// Puts the bar at the configured share of full height and reruns it from there: a share of
		// 0.5 with GameBgHeight 10 sets y to -5 and runs 5 units in half the tier time.
		float moveHeight0 = GameBgHeight * RingsFinalData.ResurrectTimeBgRooBackPosPercentFullScreen;
		float posY = moveHeight0 - GameBgHeight;

		float timeScale = GetReurrectionTimeBgTweenFullTimeScale();

		TimeBg.transform.position = new Vector3(TimeBg.transform.position.x, posY, TimeBg.transform.position.z);

		float moveHeight = GameBgHeight + posY;

		float timeScale1 = timeScale * (moveHeight / GameBgHeight);
		StartTimeBgTween(moveHeight, timeScale1);
	}

	// 依据当前分数获取复活后时间条走完的时间
	private float GetReurrectionTimeBgTweenFullTimeScale() {
		// Duration of a full bar run by score tier: the base time up to 30, then the base divided
		// by 1.5, 2, 2.5 and 3, and by 3.5 from 210; for example, score 100 gives base / 2.
		int score = currentScore;
		float baseTime = RingsFinalData.TimeModelBaceTimeSeconds;
		if (score <= 30) {
			return baseTime;
		}
		if (30 < score && score < 60) {
			return baseTime / 1.5f;
		}
		if (60 <= score && score < 120) {
			return baseTime / 2f;
		}
		if (120 <= score && score < 150) {
			return baseTime / 2.5f;
		}
		if (150 <= score && score < 210) {
			return baseTime / 3f;
		}
		return baseTime / 3.5f;
	}

	// 主要游戏逻辑

	// 连消的倍数
	private int con_removeTypes = 1;

	/// <summary>
	/// 检测是否游戏结束，如果没有，继续出现新的环
	/// 检测指标，当放完环之后，查找集合中有没得当前出现的环的类型
	/// 如果没有，游戏结束，如果有则出新的环继续游戏
	/// 需要对放完环后环数量为0的时候检测，游戏结束判断套到放完后的环的时候，不然会出现再次刷新的时候游戏结束
	/// </summary>
	private void CheckGameOverAndBornRing() {
		// 计算每一个anchor含有那些环：返回一个集合，集合中存在的环种类是anchor集合中所没有的
		List<int> ringTypeList = GetAllRingTypes();

		// 没得环放了
		if (ringTypeList.Count == 0) {
			// 死亡流程，清理缓存，清理数据，弹出对话框，让选择关掉游戏，或者是复活游戏
			// 两种模式：限时模式，无线模式
			ResurrectionFunc();
			return;
		}

		// 检测当前出现的环的情况,如果超过限制的话就直接寻找circle锚点对那些环进行消除
		if (bornRingList.Count == 0) {
			// 初始状态的判断,此时处于教学关阶段
			if (isLearn) {
				// Tutorial steps advance each time their batch is fully placed; after step 4 the
				// tutorial ends and normal spawning starts.
				switch (learnStep) {
					case 1:
						LearnStepTwo();
						break;
					case 2:
						LearnStepThree();
						break;
					case 3:
						LearnStep4();
						break;
					default:
						LearnToNormal();
						SpawRings(ringTypeList);
						break;
				}
			} else {
				// 一批环消除完了，新一批环出现
				SpawRings(ringTypeList);
			}
		} else {
			// 查找全部anchors，
			// 此时的小环全部的类型,此时包含小环类型和混合环的类型，混合环这里会有点捞物，是会放大大环的情况下的可能性
			List<int> bornRingTypeList = new List<int>();

			// Builds the batch's codes. A double adds both digit orders, so LITTLE holding LARGE
			// adds 13 and 31, because GetAllRingTypes lists doubles only as 12, 13 and 23.
			for (int i = 0; i < bornRingList.Count; i++) {
				GameObject ring = bornRingList[i];

				RingsController ringType = ring.GetComponent<RingsController>();
				RingsController.RingType ringRingType = ringType.ringtype;

				int intringRingType = GetIntRingType(ringRingType);

				int childCount = ring.transform.childCount;
				if (childCount > 0) {
					GameObject childRing = ring.transform.GetChild(0).gameObject;
					RingsController.RingType childRingType = childRing.GetComponent<RingsController>().ringtype;

					int intchildRingType = GetIntRingType(childRingType);

					bornRingTypeList.Add(intringRingType * 10 + intchildRingType);
					bornRingTypeList.Add(intchildRingType * 10 + intringRingType);
				} else {
					bornRingTypeList.Add(intringRingType);
				}
			}

			// 求出当前anchor的环与将要出现环的交集
			List<int> intersectList = ringTypeList.Intersect(bornRingTypeList).ToList<int>();

			// 检测道具，检测此时转环的想，是否能进行道具消除
			CheckLearnPropOrResurrection(intersectList, ringTypeList, bornRingTypeList, bornRingList);
		}
	}

	/// <summary>
	/// Reverse of GetEnumRingType; unknown values map to 1.
	/// </summary>
	public int GetIntRingType(RingsController.RingType ringType) {
		switch (ringType) {
			case RingsController.RingType.LITTLE:
				return 1;
			case RingsController.RingType.MIDDLE:
				return 2;
			case RingsController.RingType.LARGE:
				return 3;
			default:
				return 1;
		}
	}

	/// <summary>
	/// 鼠标拖拽环的处理
	/// </summary>
	void CheckMovement() {
		// A press over a button or while paused starts nothing.
		if (Input.GetMouseButtonDown(0)) {
			if (ifPointOnSomeBtn()){
				return;
			}
			if(pause){
				return;
			}
			Vector3 rayHitPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			originMousePosInWorld = rayHitPoint;
			originMousePosInWorld.z = 0;

			Vector2 ray = Vector2.zero;
			// A zero-direction raycast tests only the point under the cursor, and only free,
			// unplaced parent rings tagged rings are picked up.
			RaycastHit2D hit = Physics2D.Raycast(rayHitPoint, ray);
			if (hit && hit.collider.gameObject.CompareTag("rings")) {
				if (hit.collider.gameObject.GetComponent<RingsController>().ChildRing == false && hit.collider.gameObject.GetComponent<RingsController>().Place == false) {
					hold = true;
					originPos = hit.collider.gameObject.transform.position;
					holdGameObject = hit.collider.gameObject;
				}
			}
		} else if (hold && holdGameObject != null) {
			Vector3 currentMousePosition = Input.mousePosition;
			// z 10 is the distance from the camera used by ScreenToWorldPoint. Adding the offset
			// leaves originMousePosInWorld equal to cur, so the ring centre follows the cursor
			// rather than keeping the grab offset.
			currentMousePosition.z = 10f;
			Vector3 cur = Camera.main.ScreenToWorldPoint(currentMousePosition);
			Vector3 offset = cur - originMousePosInWorld;
			originMousePosInWorld += offset;
			holdGameObject.transform.position = originMousePosInWorld;
		}

		if (Input.GetMouseButtonUp(0) && holdGameObject != null) {
			// A release while paused is ignored; PauseFun has already sent the ring back and
			// cleared holdGameObject.
			if(pause){
				return;
			}
			hold = false;
			// 检测是否可以进行交叠
			if (!CheckOverlapWithAnchor(holdGameObject)) {
				// 移回初始位置
				RingMoveToOri();
			}
			holdGameObject = null;
		}
	}

	public void RingMoveToOri() {
		if (holdGameObject == null)
			return;
		// Moves the held ring to its origin at 20 units a second and plays the error sound on
		// arrival.
		Tween returnOri = moveRingToOriginPos(holdGameObject, holdGameObject.GetComponent<RingsController>().oriPoSition);
		returnOri.OnComplete(() => {
			MusicController.PlaySoundByName("rings_ringError");
		});
		holdGameObject = null;
	}

	// 切换小手位置
	public void ChangeLearnFingerLittle(GameObject button) {
		// Starts the tutorial finger tween at the button's position.
		Vector3 pos = button.transform.position;
		learnPanel.GetComponent<LearnPannelController>().PropFingerLearnTween(button.transform.position);
	} // endof ChangeLearnFingerLittle

	public override void PropLearnEffectCancel() {
		learnSameColorProp = false;
		learnTimeFreezeProp = false;
	} // endof PropLearnEffectCancel

	// 检测所有anchor的空余位置是否少于3个
	public bool CheckAllAnchorEmptyRingLessThree() {
		// Sums the free slots, three minus each anchor's ring count, and returns false as soon as
		// more than two are found. Eight full anchors plus one holding a single ring leave 2 free
		// and return true.
		int emptyCount = 0;
		for (int i = 0; i < anchorList.Count; i++) {
			GameObject anchor = anchorList[i];
			int childCount = anchor.transform.childCount;
			emptyCount += 3 - childCount;
			if (emptyCount > 2) {
				return false;
			}
		}
		return true;
	}

	// 依据传入的3个参数检测是否要新手教学同色消除道具，或者是游戏结束
	public void CheckLearnPropOrResurrection(List<int> intersectList, List<int> ringTypeList, List<int> bornRingTypeList, List<GameObject> bornRingList) {
		// If no batch ring fits anywhere, the round ends.
		if (intersectList.Count == 0) {
			ResurrectionFunc();
			return;
		}

		// The same-colour tutorial is offered only in endless mode, before the prop has been
		// learned, and once per instance.
		if (ApplicationRingModel.CurrentModel != RingsFinalData.ModelEndlessName || ApplicationRingModel.LearnSameColorProp || learnSameColorTime > 0) {
			return;
		}

		// Counts batch rings whose code appears among the placeable types; a double's reversed
		// code is never placeable, so each double counts once. For example, a batch of 1, 1 and a
		// 2-holding-3 double, with placeable {1, 23}, counts 3, matching the batch size.
		int canPutCount = 0;
		foreach (var type in intersectList) {
			foreach (var bornType in bornRingTypeList) {
				if (type == bornType) {
					canPutCount++;
				}
			}
		}

		// Fewer fitting rings than the batch holds, or at most two free slots on the board, starts
		// the tutorial and points the finger at the prop.
		if (canPutCount < bornRingList.Count || CheckAllAnchorEmptyRingLessThree()) {
			learnSameColorTime++;
			learnSameColorProp = true;
			ChangeLearnFingerLittle(sameColorPropButton);
			LogController.GamePropTutorialBegin(LogModel.Instance.propName.stick);
		}
	}

	// 检测所有anchor是否都有环
	public bool CheckAllAnchorHaveRing() {
		// False as soon as one anchor has no ring.
		for (int i = 0; i < anchorList.Count; i++) {
			GameObject anchor = anchorList[i];
			if (anchor.transform.childCount == 0) {
				return false;
			}
		}
		return true;
	}

	// 获取anchor中子环的类型
	private List<int> GetAnchorChildRingType(GameObject anchor) {
		// Size digits 1 to 3 of the anchor's rings.
		List<int> ringTypeList = new List<int>();
		int count = anchor.transform.childCount;
		for (int i = 0; i < count; i++) {
			ringTypeList.Add(GetIntRingType(anchor.transform.GetChild(i).gameObject.GetComponent<RingsController>().ringtype));
		}
		return ringTypeList;
	}

	// 获取所有anchor还能放入的环的类型，同时统计空余anchor个数
	private List<int> GetAllRingTypes() {
		// Lists, per anchor, the codes that would fit there. An empty anchor gives all six, two
		// rings give the missing size, one ring gives the double of the other two sizes plus each
		// of them, and a full anchor gives nothing. Repeats across anchors are kept, which weights
		// SpawRings' random draw toward types that fit more anchors; for example, an anchor
		// holding only a MIDDLE adds 13, 1 and 3.
		List<int> ringTypeList = new List<int>();
		int emptyCount = 0;
		for (int i = 0; i < anchorList.Count; i++) {
			GameObject anchor = anchorList[i];
			List<int> childTypes = GetAnchorChildRingType(anchor);
			if (childTypes.Count == 0) {
				emptyCount++;
				ringTypeList.AddRange(new List<int> { 1, 2, 3, 12, 13, 23 });
			} else if (childTypes.Count == 2) {
				if (!childTypes.Contains(1)) {
					ringTypeList.Add(1);
				}
				if (!childTypes.Contains(2)) {
					ringTypeList.Add(2);
				}
				if (!childTypes.Contains(3)) {
					ringTypeList.Add(3);
				}
			} else if (childTypes.Count == 1) {
				if (childTypes.Contains(1)) {
					ringTypeList.AddRange(new List<int> { 23, 2, 3 });
				}
				if (childTypes.Contains(2)) {
					ringTypeList.AddRange(new List<int> { 13, 1, 3 });
				}
				if (childTypes.Contains(3)) {
					ringTypeList.AddRange(new List<int> { 12, 1, 2 });
				}
			}
		}
		// Side effect: refreshes emptyAnchorNum, which SpawRings reads.
		emptyAnchorNum = emptyCount;
		return ringTypeList;
	}

	// 环移回初始位置
	private Tween moveRingToOriginPos(GameObject go, Vector3 originPos) {
		// SetSpeedBased makes 20 a speed, so the return time grows with distance.
		return go.transform.DOMove(originPos, 20f).SetSpeedBased().SetEase(Ease.OutSine);
	}

	// 依据分数计算时间条回弹高度
	private float TimeBgReBoundPosition() {
		// The rebound share shrinks with score, from 10% of GameBgHeight up to score 30 down to 2%
		// above 150, plus 2% per multiplier step above 1. Score 45 with multiplier 3 and
		// GameBgHeight 10 gives 0.6 + 0.4 = 1 unit.
		int score = currentScore;
		float reBackHeight;
		if (score <= 30) {
			reBackHeight = GameBgHeight * 0.1f;
		} else if (score <= 60) {
			reBackHeight = GameBgHeight * 0.06f;
		} else if (score <= 90) {
			reBackHeight = GameBgHeight * 0.05f;
		} else if (score <= 120) {
			reBackHeight = GameBgHeight * 0.04f;
		} else if (score <= 150) {
			reBackHeight = GameBgHeight * 0.03f;
		} else {
			reBackHeight = GameBgHeight * 0.02f;
		}

		if (con_removeTypes > 1) {
			reBackHeight += (con_removeTypes - 1) * 0.02f * GameBgHeight;
		}
		return reBackHeight;
	}

	// 依据当前分数获取时间条走完的时间，没有变化返回-1
	private float GetTimeBgTweenFullTimeScaleByCurrentScore() {
		// Advances NextChangeTimeScore one threshold per call through 30, 60, 120, 150 and 210,
		// returning the new tier's duration, or -1 when no threshold was crossed. A jump from 20
		// to 70 returns base / 1.5 now and base / 2 on the next call. After 210 the next threshold
		// is 260, which no branch handles, so later calls return -1.
		if (currentScore >= NextChangeTimeScore) {
			float baseTime = RingsFinalData.TimeModelBaceTimeSeconds;
			if (NextChangeTimeScore == 30f) {
				NextChangeTimeScore = 60f;
				return baseTime / 1.5f;
			}
			if (NextChangeTimeScore == 60f) {
				NextChangeTimeScore = 120f;
				return baseTime / 2f;
			}
			if (NextChangeTimeScore == 120f) {
				NextChangeTimeScore = 150f;
				return baseTime / 2.5f;
			}
			if (NextChangeTimeScore == 150f) {
				NextChangeTimeScore = 210f;
				return baseTime / 3f;
			}
			if (NextChangeTimeScore == 210f) {
				NextChangeTimeScore = 260f;
				return baseTime / 3.5f;
			}
		}
		return -1f;
	}

	// 检测是否可以进行时间冻结道具的教学
	IEnumerator CheckCanLeanTimeFreezeProp() {
		// Polls every frame until the tutorial has been offered once. When the bar is below half
		// height but not empty, and the watchers are not silenced, it starts the free time-freeze
		// tutorial.
		float waringPosY = -GameBgHeight / 2f;
		bool canCheck = true;
		while (canCheck && learnTimeFreezeTime < 1) {
			if (!ApplicationRingModel.RingsTimeModelPauseWaring) {
				Vector3 pos = TimeBg.transform.position;
				if (pos.y < waringPosY && TimeBg.transform.position.y > -GameBgHeight + 0.01) {
					learnTimeFreezeProp = true;
					learnTimeFreezeTime++;
					ChangeLearnFingerLittle(timeFreezePropButton);
					canCheck = false;
					LogController.GamePropTutorialBegin(LogModel.Instance.propName.freeze);
				}
			}
			yield return null;
		}
	}

	// 时间条快走完时的警告
	IEnumerator WaringBg() {
		// Polls every frame for the coroutine's whole life. Below two thirds down, but not empty,
		// the warning shows with a pulse that fades in over 0.9 s and out over 0.4 s; warningTween
		// keeps pulses from overlapping, and the warning hides otherwise.
		float waringPosY = -GameBgHeight * 2f / 3f;
		while (true) {
			bool warning = false;
			if (!ApplicationRingModel.RingsTimeModelPauseWaring) {
				Vector3 pos = TimeBg.transform.position;
				if (pos.y < waringPosY && TimeBg.transform.position.y > -GameBgHeight + 0.01) {
					warning = true;
					warningBg.SetActive(true);
					MusicController.PlaySoundByName("rings_timeWaring");
					if (warningTween == null) {
						Sequence seq = DOTween.Sequence();
						seq.Append(warningBg.GetComponent<Image>().DOFade(1f, 0.9f));
						seq.Append(warningBg.GetComponent<Image>().DOFade(0f, 0.4f));
						seq.OnComplete(() => {
							warningTween = null;
						});
						warningTween = seq;
					}
				}
			}
			if (!warning) {
				warningBg.SetActive(false);
			}
			yield return null;
		}
	}

	// 开始时间条动画，走完则进入复活流程
	private void StartTimeBgTween(float moveHeight, float timeScale) {
		// Moves the bar down by moveHeight, relative to where it is, linearly over timeScale
		// seconds. On completion it clears timeBgTween and ends the round. The freeze, rebound and
		// resurrection callers pass GameBgHeight plus the bar's y, so the bar ends at
		// -GameBgHeight.
		timeBgTween = TimeBg.transform.DOBlendableMoveBy(Vector3.down * moveHeight, timeScale).SetEase(Ease.Linear).OnComplete(() => {
			timeBgTween = null;
			ResurrectionFunc();
		});
	}

	void Update() {
		// Input is polled each frame only through CheckMovement.
		CheckMovement();
	}

	// 恢复正常游戏模式
	public void LearnToNormal() {
		// 新手教学结束
		LogController.GameTutorial(5);
		// Restores the HUD that InitLoopLearn hid, shows time freeze in timed mode and rollback
		// otherwise, replays the entry animation and clears isLearn; the caller spawns the next
		// batch.
		stagebox.SetActive(true);
		Stage.SetActive(true);
		arrows.SetActive(false);
		learnOneText.SetActive(false);
		learnTwoText.SetActive(false);
		learnThreeText.SetActive(false);
		learnFourText.SetActive(false);
		sameColorProp.SetActive(true);
		gameInAniController.SetActiveTrue();

		if(ApplicationRingModel.CurrentModel == RingsFinalData.ModelTimeName){
			TimeFreezeProp.SetActive(true);
		}else{
			RollBackProp.SetActive(true);
		}

		starInfo.SetActive(true);
		title.SetActive(true);

		Sequence seq = DOTween.Sequence();
		gameInAniController.GameInAni(seq);

		ChangeBannerShow();

		isLearn = false;
	} // endof LearnToNormal


	/// <summary>
	/// Starts the tutorial: only anchors 3, 4 and 5 are active, the props and HUD are hidden, and
	/// LearnStepOne spawns the first batch.
	/// </summary>
	public void InitLoopLearn() {
		// 新手教学开始
		LogController.GameTutorial(0);
		isLearn = true;

		// 新手模式的配置
		// 9个锚点，只有3个锚点有用
		for (int i = 0; i < 9; i++) {
			GameObject anchor = anchorList[i];
			if (i != 3 && i != 4 && i != 5) {
				anchor.SetActive(false);
			} else {
				anchor.SetActive(true);
			}
		}

		// 除去初始情况
		sameColorProp.SetActive(false);
		TimeFreezeProp.SetActive(false);
		RollBackProp.SetActive(false);
		
		starInfo.SetActive(false);

		// 收起左侧的进度条(因为左侧的ad以及进度条)
		title.SetActive(false);

		// 出现相关教学开头
		learnOneText.SetActive(true);
		arrows.SetActive(true);

		learnStep = 1;
		arrows.GetComponent<LoopsArrowController>().ChangeArraws(learnStep);

		LearnStepOne();
	}

	/// <summary>
	/// Takes a ring from the pool and lets RingsController.InitationOption set it up. Call sites
	/// enable the collider on draggable parents and, for a nested ring, pass childRing true with
	/// the collider off.
	/// </summary>
	public GameObject InitationRing(RingsController.RingType ringtype, Color color, Vector3 postion, Vector3 oriPos, bool cirleCollider2DEnable, Transform parent, bool childRing) {
		GameObject battleObject = ringPool.GetPooledObject();
		battleObject.SetActive(true);
		battleObject.GetComponent<RingsController>().InitationOption(ringtype, color, postion, oriPos, cirleCollider2DEnable, parent, childRing);
		return battleObject;
	}

	// 5,3,5刷出环
	public void LearnStepOne() {
		// Spawns singles at points 0 and 2 bound to anchors 3 and 5, and at the middle point a
		// LARGE holding a LITTLE bound to anchor 4. The three littles share ringColorList[1], so
		// placing all three clears row 3-4-5. The large ring, coloured ringColorList[2], stays on
		// anchor 4 when those two entries differ.
		Color litterRingsColor = ApplicationRingModel.ringColorList[1];
		Color doubleRingsOutColor = ApplicationRingModel.ringColorList[2];
		for (int i = 0; i < bornPointList.Count; i++) {
			Vector3 position = transform.InverseTransformPoint(bornPointList[i].transform.position);
			if (i == 0 || i == 2) {
				GameObject go = InitationRing(RingsController.RingType.LITTLE, litterRingsColor, position, position, true, OutermostObject.transform, false);
				if (i == 0) {
					go.GetComponent<RingsController>().learnAnchorIndex = 3;
				}
				if (i == 2) {
					go.GetComponent<RingsController>().learnAnchorIndex = 5;
				}
				bornRingList.Add(go);
			} else {
				GameObject go = InitationRing(RingsController.RingType.LARGE, doubleRingsOutColor, position, position, true, OutermostObject.transform, false);
				InitationRing(RingsController.RingType.LITTLE, litterRingsColor, position, position, false, go.transform, true);
				go.GetComponent<RingsController>().learnAnchorIndex = 4;
				bornRingList.Add(go);
			}
		}

		ChangeBornRingScale();
		LogController.GameTutorial(1);
	}

	// 将右上锚点颜色消除，右侧添加一组环
	public void LearnStepTwo() {
		// Spawns a MIDDLE holding a LITTLE, both ringColorList[2] and bound to anchor 4. With the
		// LARGE of that colour left there by step one, the drop fills the anchor with one colour
		// and clears it as a single anchor.
		learnStep = 2;
		learnTwoText.SetActive(true);
		learnOneText.SetActive(false);
		arrows.GetComponent<LoopsArrowController>().ChangeArraws(learnStep);
		// 销毁前一次刷新的环
		for (int i = 0; i < bornRingList.Count; i++) {
			GameObject ring = bornRingList[i];
			if (ring) {
				DestroyRing(ring, null);
			}
			bornRingList.RemoveAt(i);
		}

		// 刷环两个一组
		Vector3 position = transform.InverseTransformPoint(bornPointList[1].transform.position);
		Color doubleRingsOutColor = ApplicationRingModel.ringColorList[2];
		GameObject go = InitationRing(RingsController.RingType.MIDDLE, doubleRingsOutColor, position, position, true, OutermostObject.transform, false);
		InitationRing(RingsController.RingType.LITTLE, doubleRingsOutColor, position, position, false, go.transform, true);
		go.GetComponent<RingsController>().learnAnchorIndex = 4;
		bornRingList.Add(go);
		ChangeBornRingScale();
		LogController.GameTutorial(2);
	}

	/// <summary>
	/// Activates only anchors 2, 4 and 6, clears every ring still on an anchor, and spawns three
	/// littles of ringColorList[1] bound to 6, 4 and 2, so the last drop clears the 2-4-6 diagonal.
	/// </summary>
	public void LearnStepThree() {
		learnTwoText.SetActive(false);
		learnThreeText.SetActive(true);
		learnStep = 3;
		// 研究锚点，此时还剩下一组2，4，6共3个，当消除为4的anchors，跟随生成环为不跟1，3，5生成相同颜色的环
		for (int i = 0; i < 9; i++) {
			if (i == 2 || i == 4 || i == 6) {
				GameObject anchor = anchorList[i];
				anchor.SetActive(true);
			} else {
				GameObject anchor = anchorList[i];
				anchor.SetActive(false);
			}
		}

		// 清除环
		List<GameObject> allAnchorRingList = GetAllAnchorsRing();
		for (int i = 0; i < allAnchorRingList.Count; i++) {
			GameObject ring = allAnchorRingList[i];
			DestroyRing(ring, null);// 动画效果决定
		}

		arrows.GetComponent<LoopsArrowController>().ChangeArraws(learnStep);
		for (int i = 0; i < bornPointList.Count; i++) {
			Vector3 position = transform.InverseTransformPoint(bornPointList[i].transform.position);
			Color litterRingsColor = ApplicationRingModel.ringColorList[1];
			GameObject go = InitationRing(RingsController.RingType.LITTLE, litterRingsColor, position, position, true, OutermostObject.transform, false);
			if (i == 0) {
				go.GetComponent<RingsController>().learnAnchorIndex = 6;
			}
			if (i == 1) {
				go.GetComponent<RingsController>().learnAnchorIndex = 4;
			}
			if (i == 2) {
				go.GetComponent<RingsController>().learnAnchorIndex = 2;
			}
			bornRingList.Add(go);
		}

		ChangeBornRingScale();

		LogController.GameTutorial(3);
	}

	// 正常游戏流程
	public void LearnStep4() {
		// Opens all anchors and restarts the spawn config and counters for normal play while
		// isLearn stays true; the next emptied batch reaches LearnToNormal. The board is empty
		// after step three, so this batch is doubles only.
		learnStep = 4;
		arrows.SetActive(false);
		learnThreeText.SetActive(false);
		learnFourText.SetActive(true);

		// 再次开启所有锚点
		for (int i = 0; i < 9; i++) {
			GameObject anchor = anchorList[i];
			anchor.SetActive(true);
		}
		currentBornRing = bornRingInfoList[0];

		step = 0;
		bornRingStep = 0;

		// 此时是正常模式了
		SpawRings(new List<int> { 1, 2, 3, 12, 23, 13 });

		ApplicationModel.preStageSinceTime = 0f;
		LogController.GameTutorial(4);
	} // endof LearnStep4

}
