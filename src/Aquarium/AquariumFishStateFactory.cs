/*
 * Keeps static pools of idle, eat and move state objects shared by all fish. Each Get method
 * reuses a pooled instance if one is available and otherwise creates one, and DisposeState puts a
 * state back into the queue chosen by its type tag.
 */
using System.Collections.Generic;

namespace Aquarium
{
    public class AquariumFishStateFactory
    {
        private static Queue<AquariumFishIdle> idleQueue = new Queue<AquariumFishIdle>();
        private static Queue<AquariumFishEat> eatQueue = new Queue<AquariumFishEat>();
        private static Queue<AquariumFishMove> moveQueue = new Queue<AquariumFishMove>();


        public static AquariumFishIdle GetFishIdleState()
        {
            if (idleQueue.Count > 0)
                return idleQueue.Dequeue();
            else
                return new AquariumFishIdle();
        }

        public static AquariumFishEat GetFishEatFoodState()
        {
            if (eatQueue.Count > 0)
                return eatQueue.Dequeue();
            else
                return new AquariumFishEat();
        }
        public static AquariumFishMove GetFishMoveState()
        {
            if (moveQueue.Count > 0)
                return moveQueue.Dequeue();
            else
                return new AquariumFishMove();
        }


        /// <summary>
        /// The as cast matches the queue because each subclass constructor passes its own tag; a
        /// tag outside these three cases is not pooled.
        /// </summary>
        public static void DisposeState(eAquariumFishState type, AquariumFishState state)
        {
            switch (type)
            {
                case eAquariumFishState.idle:
                    idleQueue.Enqueue(state as AquariumFishIdle);
                    break;
                case eAquariumFishState.move:
                    moveQueue.Enqueue(state as AquariumFishMove);
                    break;
                case eAquariumFishState.eat:
                    eatQueue.Enqueue(state as AquariumFishEat);
                    break;
            }
        }
    }
}
