global using ErrorMessage = GameMessage;
