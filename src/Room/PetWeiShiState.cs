/*
 * Concrete pet interaction whose pet clip is weishi and whose player clip is the pet resource name
 * followed by _weishi.
 */
namespace Room
{
    public class PetWeiShiState : PetInteractState
    {
        protected override string PetAnimName => "weishi";
        protected override string PlayerAnimName => Pet._petConfig.f_PetResources + "_weishi";

        public PetWeiShiState(PetFSMStateMachine parent, Modules.UI.HomePet pet) : base(parent, pet, PetFSMStateType.WeiShi)
        {

        }
    }
}
