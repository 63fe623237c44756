namespace ClientData
{
   
}
