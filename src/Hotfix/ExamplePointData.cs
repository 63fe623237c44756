namespace Hotfix
{
}
