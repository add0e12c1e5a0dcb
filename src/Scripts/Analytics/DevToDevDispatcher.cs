/*
 * Turns tutorial progress events into beginner-step analytics. Both handlers read the event's int1
 * field as an enum value and send the matching BegginerStep through DTDShortSender. Values with no
 * case, and the tutorial cases listed without a send, produce no event. Subscriptions made in
 * Awake are removed in OnDestroy, so a destroyed object gets no callbacks.
 */
using Photon;
using Scripts.BattleTutorial;
using UnityEngine;

namespace Scripts.Analytics
{
    public class DevToDevDispatcher : Photon.MonoBehaviour
    {
        private void Awake()
        {
            Dispatcher.Subscribe(EventId.TutorialIndexChanged, OnTutorialIndexChanged, 3);
            Dispatcher.Subscribe(EventId.BattleLessonAccomplished, OnBattleLessonAccomplished, 3);
        }

        private void OnDestroy()
        {
            Dispatcher.Unsubscribe(EventId.TutorialIndexChanged, OnTutorialIndexChanged);
            Dispatcher.Unsubscribe(EventId.BattleLessonAccomplished, OnBattleLessonAccomplished);
        }

        private void OnTutorialIndexChanged(EventId id, EventInfo ei)
        {
            // int1 holds the tutorial index; a value outside the enum falls through every case.
            var tutorial = (Tutorials)ei.int1;

            switch (tutorial)
            {
                // These tutorial cases are listed but send nothing.
                case Tutorials.battleTutorial:
                    break;

                case Tutorials.enterName:
                    break;

                case Tutorials.goToBattle:
                    break;

                case Tutorials.buyCamouflage:
                    DTDShortSender.BegginerStep(BegginerStep.PatternBuy); //попытка купить два камуфляжа пришлась именно на buyCamouflage
                    break;
            }
        }

        private void OnBattleLessonAccomplished(EventId id, EventInfo ei)
        {
            // Any lesson value without a case here sends nothing.
            var lesson = (BattleTutorial.BattleTutorial.BattleLessons)ei.int1;
            switch (lesson)
            {
                case BattleTutorial.BattleTutorial.BattleLessons.move:
                    DTDShortSender.BegginerStep(BegginerStep.Move);
                    break;

                case BattleTutorial.BattleTutorial.BattleLessons.turret:
                    DTDShortSender.BegginerStep(BegginerStep.Rotation);
                    break;

                case BattleTutorial.BattleTutorial.BattleLessons.pickUpBonus:
                    DTDShortSender.BegginerStep(BegginerStep.Bonus);
                    break;

                case BattleTutorial.BattleTutorial.BattleLessons.fire:
                    DTDShortSender.BegginerStep(BegginerStep.Shoot);
                    break;

                case BattleTutorial.BattleTutorial.BattleLessons.killEnemies:
                    DTDShortSender.BegginerStep(BegginerStep.EnemyKill);
                    break;
            }
        }
    }
}
