namespace ClientData
{
}
