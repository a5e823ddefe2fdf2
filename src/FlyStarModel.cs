using System.Collections.Generic;
using UnityEngine;

namespace ModelPool
{
    /// <summary>
    /// Holds the star UI of one reward panel for GameOverFlyStarCon: the counters the stars fly to,
    /// the reward star and its prefab, and the game's PlayController.
    /// </summary>
    public class FlyStarModel : MonoBehaviour
    {
        public GameObject playStarImg;
        public GameObject playStarNum;
        public GameObject levelStarImg;
        public GameObject levelStarNum;
        public GameObject topStarImg;
        public GameObject topStarNum;
        public GameObject topRewardStar;
        public GameObject rewardStarPrefab;
        public PlayController playController;

        private readonly Dictionary<GameObject, Vector3> oriPos = new Dictionary<GameObject, Vector3>();
        private readonly Dictionary<GameObject, Vector3> oriScale = new Dictionary<GameObject, Vector3>();

        /// <summary>
        /// The first call records where the star UI rests; later calls put it back there, so each
        /// reward starts from the same layout.
        /// </summary>
        public void SaveUIOriInfo()
        {
            foreach (GameObject ui in new[] { playStarImg, playStarNum, levelStarImg, levelStarNum, topStarImg, topStarNum, topRewardStar })
            {
                if (ui == null)
                {
                    continue;
                }
                if (oriPos.ContainsKey(ui))
                {
                    ui.transform.localPosition = oriPos[ui];
                    ui.transform.localScale = oriScale[ui];
                }
                else
                {
                    oriPos[ui] = ui.transform.localPosition;
                    oriScale[ui] = ui.transform.localScale;
                }
            }
        }
    }
}
