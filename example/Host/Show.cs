namespace Host { public static class Show { public static void Print() { } } }
