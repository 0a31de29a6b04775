# Builds the program, the test project and the stand-ins from stubs/, which go beside the
# program and the test assembly under the file names that the DllImports name.
OUT = src/bin/Debug/net48
TEST_OUT = tests/bin/Debug/net48
STUBS = stubs/IIDDRV30_PRO.DLL stubs/user32.dll
# Without a display the program and the tests run on a virtual one.
XVFB = $(if $(DISPLAY),,xvfb-run -a)

.PHONY: build test run

build: $(STUBS)
	dotnet build tests
	cp $(STUBS) $(OUT)
	cp $(STUBS) $(TEST_OUT)

stubs/IIDDRV30_PRO.DLL: stubs/IIDDRV30_PRO.c
	cc -shared -fPIC -o $@ $<

stubs/user32.dll: stubs/user32.c
	cc -shared -fPIC -o $@ $<

test: build
	$(XVFB) dotnet test tests --no-build

run: build
	$(XVFB) mono $(OUT)/SampleApp_NFC_melsaRel_VS2010.exe
