// Plays the game's scene from typed commands, one a line (see README.md).
var host = new Host();
host.Print().ForEach(System.Console.WriteLine);
string line;
while ((line = System.Console.ReadLine()) != null)
{
	host.Do(line).ForEach(System.Console.WriteLine);
}
