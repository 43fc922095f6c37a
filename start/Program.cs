// The start program comes with its own issue.
class Program { static void Main() { } }
