using UnityEngine;
using Dance;

namespace Common
{
    /// <summary>
    /// The dance module: starts and ends a dance game and exposes the running one.
    /// </summary>
    public interface IDanceModule : IModule
    {
        BaseDance DanceLogic { get; }
        int DancerCount { get; }
        bool IsDanceEnd { get; }
        void BeginShowTime();
        void EnableCameraMove(bool enable);
        void FinishDance();
        eDanceGameMode GetMode();
        Vector3 GetPlayerPosByScreenPoint(int pos);
        void QuitShowTime();
        void ShowStage(bool state);
        void StartDance(eDanceGameMode mode, DanceParameter param = null);
    }
}
